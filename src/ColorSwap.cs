/*
 * Swaps the player's colour when the player passes through, and turns any Friend or Enemy passing
 * through into a Friend of this object's colour. The object's name is parsed as a line number and
 * passed to the level generator's SwapFriendEnemy coroutine, and it is also copied onto converted
 * objects.
 */
using UnityEngine;
using MoreMountains.NiceVibrations;

public class ColorSwap : MonoBehaviour {
	public int color;

	/// <summary>
	/// Set after the first player contact, so any later player contacts are ignored.
	/// </summary>
	private bool isUsedByPlayer = false;

	void Start() {
		swapColors();
	}

	void OnTriggerEnter(Collider other) {
		if(other.gameObject == null) {
			return;
		}

		if(other.gameObject.CompareTag("Player")) {
			if(isUsedByPlayer == true) {
				return;
			}

			VibrationManager.Vibrate(HapticTypes.Warning);
			LevelGenerator levelgen = GameManager.instance.levelGenerator;

			levelgen.playerController.soundManager.PlayColorSwapSound();

			// find colors, swap

			int line = this.gameObject.name.ToInt($"Current line parameter pass to swap function in csv: {levelgen.levelNumber}/{this.gameObject.name}");
			levelgen.StartCoroutine("SwapFriendEnemy", line);
			levelgen.playerColorIndex = color;
			levelgen.playerController.setColorAndShape(levelgen.materials[color].color, color);
			
			// The shell takes the mirrored colour: colour 0 gives material 2, colour 2 gives
			// material 0, and colour 1 stays 1.
			int index = (2 - color);
			var shell = Instantiate(levelgen.playerController.ballShellPref, levelgen.playerController.transform.position, levelgen.playerController.transform.rotation , levelgen.playerController.transform.parent).GetComponent<ShellFadeOut>();
			shell.color = levelgen.materials[index].color;
			shell.fractureMat.SetColor("_Color", levelgen.materials[index].color);
			
			isUsedByPlayer = true;
		} else if(other.gameObject.CompareTag("Friend") || other.gameObject.CompareTag("Enemy")) {
			other.gameObject.tag = "Friend";
			other.gameObject.name = this.gameObject.name;
			// The converted object takes this object's name and sibling index, so it sits
			// alongside this object in the hierarchy.
			other.transform.SetSiblingIndex(this.transform.GetSiblingIndex());
			other.gameObject.GetComponent<MeshRenderer>().material = GameManager.instance.levelGenerator.materials[color];
		}
	}

	void swapColors() {
		// Child 0 shows material 2's colour and child 1 shows material 0's, so the object needs at
		// least two children with particle systems.
		var mainModule = this.transform.GetChild(0).GetComponent<ParticleSystem>().main;
		mainModule.startColor = GameManager.instance.levelGenerator.materials[2].color;

		var mainModule1 = this.transform.GetChild(1).GetComponent<ParticleSystem>().main;
		mainModule1.startColor = GameManager.instance.levelGenerator.materials[0].color;
	}
}
