using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Runs the game as the start joins it: play's scenes, the level server stand-in, 60 frames a second.
/// </summary>
static class TestGame {

	static TestGame() {
		Scenes.levelsUrl = LevelServer.Start( Path.Combine( Resources.folder, "Levels" ) );
		Scenes.Register();
	}

	/// <summary> A fresh launch: no objects, nothing saved, no panel open. </summary>
	public static void Launch() {
		Engine.Reset();
		BuildManager.isBuildModeActive = false;
		BuildManager.csvText = null;
		GameManager.isRunning = false;
	}

	/// <summary> Loads "Game" and runs the frame that builds the level. </summary>
	public static LevelGenerator Play() {
		SceneManager.LoadScene( "Game" );
		Run( 1 / 60f );
		return GameManager.instance.levelGenerator;
	}

	public static LevelGenerator StartGame() {
		Launch();
		return Play();
	}

	public static void Run( float seconds ) {
		for( int i = 0; i < Math.Round( seconds * 60 ); i++ ) Engine.Step( 1 / 60f );
	}

	/// <summary> Runs frames until done, for at most five seconds of real time (downloads take real time). </summary>
	public static bool RunUntil( Func<bool> done ) {
		var clock = Stopwatch.StartNew();
		while( !done() && clock.Elapsed.TotalSeconds < 5 ) {
			Engine.Step( 1 / 60f );
			System.Threading.Thread.Sleep( 1 );
		}
		return done();
	}

	public static GameObject Row( this LevelGenerator level, int row ) => level.allObstacles.Find( o => o.name == row.ToString() );
}
