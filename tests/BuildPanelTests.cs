using System.IO;
using com.adjust.sdk;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BuildPanelTests {

	/// <summary>
	/// Finds the panel afresh on each call instead of keeping one reference, so a check made after
	/// a rebuild reads the current panel.
	/// </summary>
	static BuildManager Panel() => Object.FindObjectOfType<BuildManager>();

	[Fact]
	public void BuildButtonOpensThePanelAndRebuildsTheLevelFromTheDownload() {
		LevelGenerator level = TestGame.StartGame();
		// The custom level is set before the click, so the panel opens showing "2" and downloads
		// level 2.
		SaveLoadManager.setCustomLevel( 2 );
		BuildManager build = Panel();
		build.BuildButtonOnClick();
		Assert.True( build.buildPanel.activeSelf );
		Assert.Equal( "2", build.levelNoInput.text );
		// Waits until the game holds a new generator; asserting True means the rebuild happened
		// before RunUntil gave up.
		Assert.True( TestGame.RunUntil( () => GameManager.instance.levelGenerator != level ) );
		Assert.Equal( new Color( 0.3255f, 0.3255f, 0.3255f ), build.buildButtonImg.color );
		// The downloaded text must match Resources/Levels/_002.csv, the level number padded to
		// three digits.
		Assert.Equal( File.ReadAllText( Path.Combine( Resources.folder, "Levels", "_002.csv" ) ), BuildManager.csvText );
		TestGame.Run( 1 / 60f );
		Assert.Equal( 8, GameManager.instance.levelGenerator.data_column_length );
		Assert.Equal( 2, GameManager.instance.levelGenerator.levelNumber );
		Assert.True( Panel().buildPanel.activeSelf );
	}

	[Fact]
	public void AMissingLevelTurnsTheButtonReddishAndKeepsTheLevel() {
		LevelGenerator level = TestGame.StartGame();
		// No csv exists for level 404, so the download fails; nextLevelButton becoming
		// interactable again marks the end of the attempt.
		SaveLoadManager.setCustomLevel( 404 );
		BuildManager build = Panel();
		build.BuildButtonOnClick();
		Assert.True( TestGame.RunUntil( () => build.nextLevelButton.interactable ) );
		Assert.Equal( new Color( 0.33f, 0.2f, 0.21f ), build.buildButtonImg.color );
		Assert.Null( BuildManager.csvText );
		TestGame.Run( 1 / 60f );
		// The failed download builds nothing, so the old generator, with its 9 obstacles, stays in
		// place.
		Assert.Same( level, GameManager.instance.levelGenerator );
		Assert.Equal( 9, level.allObstacles.Count );
	}

	[Fact]
	public void ArrowsAndTheLevelFieldStepTheCustomLevel() {
		TestGame.StartGame();
		BuildManager build = Panel();
		Assert.False( build.prevLevelButton.interactable );
		SaveLoadManager.setCustomLevel( 10 );
		// Stepping from 10 by -1 gives 9, and both arrows stay disabled until that level has
		// loaded.
		build.ArrowButtonsOnClick( -1 );
		Assert.Equal( "9", build.levelNoInput.text );
		Assert.False( build.nextLevelButton.interactable );
		Assert.False( build.prevLevelButton.interactable );
		Assert.True( TestGame.RunUntil( () => build.nextLevelButton.interactable ) );
		Assert.True( build.prevLevelButton.interactable );

		// An empty field leaves the level at 9, while "-3" is clamped to 1 and written back into
		// the field.
		build.levelNoInput.text = "";
		build.OnLevelNoInput( build.levelNoInput );
		Assert.Equal( 9, SaveLoadManager.getCustomLevel() );
		build.levelNoInput.text = "-3";
		build.OnLevelNoInput( build.levelNoInput );
		Assert.Equal( "1", build.levelNoInput.text );
		Assert.Equal( 1, SaveLoadManager.getCustomLevel() );
	}

	[Fact]
	public void CameraSpeedFieldScalesTheScrollInBuildMode() {
		TestGame.Launch();
		// The flag is set between Launch and Play so that it is in force when play starts.
		BuildManager.isBuildModeActive = true;
		TestGame.Play();
		var speed = GameObject.Find( "CameraSpeedInput" ).GetComponent<InputField>();
		Panel().OnCameraSpeedInput( speed );
		TestGame.Run( 1 / 60f );
		Assert.Equal( 2f, GameManager.instance.cameraController.rigid.velocity.y );
		// Typing 150 raises the scroll speed from 2 to 3, that is by half.
		speed.text = "150";
		Panel().OnCameraSpeedInput( speed );
		TestGame.Run( 1 / 60f );
		Assert.Equal( 3f, GameManager.instance.cameraController.rigid.velocity.y );

		var sensitivity = GameObject.Find( "SensitivityInput" ).GetComponent<InputField>();
		Panel().OnSensitivityInput( sensitivity );
		// The sensitivity field as found in the scene makes the handler write "error" into it.
		Assert.Equal( "error", sensitivity.text );
	}

	[Fact]
	public void NextLevelButtonAdvancesTheLevel() {
		TestGame.StartGame();
		Panel().OnButtonClickNextLevel();
		TestGame.Run( 1 / 60f );
		Assert.Equal( 2, GameManager.instance.levelGenerator.levelNumber );
	}

	[Fact]
	public void TestAdButtonsShowAdsAndSendTheirEvents() {
		TestGame.StartGame();
		Panel().TestAdType0();
		Panel().TestAdType1();
		// These static lists must hold only these two entries, so they have to be empty when the
		// test begins.
		Assert.Equal( new[] { "interstitial", "rewarded" }, AdNetwork.shown );
		Assert.Equal( new[] { "ADJUST_TOKEN_INTERSTITIAL", "ADJUST_TOKEN_REWARDED" }, Adjust.trackedTokens );
	}
}
