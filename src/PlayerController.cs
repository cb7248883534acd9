using UnityEngine;

/// <summary>
/// The ball.
/// </summary>
public class PlayerController : MonoBehaviour {

	public SoundManager soundManager;
	public GameObject ballShellPref;

	/// <summary> Paints the ball in the colour of materials[index]. </summary>
	public void setColorAndShape( Color color, int index ) {
		GetComponent<MeshRenderer>().material.color = color;
	}
}
