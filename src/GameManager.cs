using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

	public static GameManager instance;
	/// <summary> True from the moment the level is built until the game is over. </summary>
	public static bool isRunning;

	public UIManager uiManager;
	public LevelGenerator levelGenerator;
	public CameraController cameraController;
	public PatternController patternController;
	public TouchController touchController;

	/// <summary> Camera speed factor of the developer panel, used in build mode. </summary>
	public float buildModeCamSpeed = 1;

	private void Awake() {
		instance = this;
	}

	private void Update() {
		// Nothing of the level is left above the camera: the level is won.
		if( isRunning && uiManager.fillRate <= 0 ) {
			gameOver( true );
		}
	}

	/// <summary>
	/// Called by LevelGenerator once the level is built.
	/// </summary>
	public void startGame() {
		isRunning = true;
		touchController.SetActive( true );
	}

	public void gameOver( bool success ) {
		if( !isRunning ) {
			return;
		}
		isRunning = false;
		Debug.Log( ( success ? "Level won" : "Game over" ) + " at line " + LevelGenerator.gameOverLine + ", best height " + levelGenerator.bestHeight );
		StartCoroutine( reload( success ) );
	}

	private IEnumerator reload( bool success ) {
		yield return new WaitForSeconds( 1f );
		if( success ) {
			nextLevel();
		} else {
			SceneManager.LoadScene( "Game" );
		}
	}

	public void nextLevel() {
		SaveLoadManager.setLevel( SaveLoadManager.getLevel() + 1 );
		SceneManager.LoadScene( "Game" );
	}
}
