/*
 * Flags an entering player as in a hole; any collider leaving ends the game after recording
 * progress.
 */
using UnityEngine;

public class BorderTrigger : MonoBehaviour {
	void OnTriggerEnter(Collider collision) {
		if(collision.gameObject.CompareTag("Player")) {
			collision.gameObject.GetComponentInParent<TouchController>().inHole = true;
		}
	}

	void OnTriggerExit(Collider collision) {
		LevelGenerator.gameOverLine = (int) (GameManager.instance.uiManager.fillRate * GameManager.instance.levelGenerator.data_column_length);
		
		if(GameManager.instance.levelGenerator.bestHeight < GameManager.instance.levelGenerator.data_column_length - LevelGenerator.gameOverLine) {
			GameManager.instance.levelGenerator.bestHeight = GameManager.instance.levelGenerator.data_column_length - LevelGenerator.gameOverLine;
		}
		
		GameManager.instance.gameOver(false);
	}
}
