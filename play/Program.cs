// The start: registers the scenes, starts the level server stand-in on 127.0.0.1, loads "Splash"
// and runs frames at 60 per second for the seconds given as the first argument (20 by default),
// printing what the game logs. With "build" among the arguments it taps the developer panel's
// build button once "Game" is shown.
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Program {

	public static void Main( string[] args ) {
		float seconds = args.Length > 0 && args[0] != "build" ? float.Parse( args[0], CultureInfo.InvariantCulture ) : 20;
		bool tapBuildButton = Array.IndexOf( args, "build" ) >= 0;
		Scenes.levelsUrl = LevelServer.Start( Path.Combine( Resources.folder, "Levels" ) );
		Scenes.Register();
		SceneManager.LoadScene( "Splash" );
		string scene = null;
		for( int frame = 1; frame <= seconds * 60; frame++ ) {
			if( SceneManager.GetActiveScene().name != scene ) {
				scene = SceneManager.GetActiveScene().name;
				Console.WriteLine( string.Format( CultureInfo.InvariantCulture, "[{0:0.00}s] scene {1}", Time.time, scene ) );
				if( scene == "Game" && tapBuildButton ) {
					tapBuildButton = false;
					Object.FindObjectOfType<BuildManager>().BuildButtonOnClick();
				}
			}
			Engine.Step( 1 / 60f );
			if( frame % 120 == 0 && GameManager.instance != null ) {
				Console.WriteLine( string.Format( CultureInfo.InvariantCulture, "[{0:0.00}s] camera at {1:0.0}, fill rate {2:0.00}",
					Time.time, GameManager.instance.cameraController.transform.position.y, GameManager.instance.uiManager.fillRate ) );
			}
			// Leaves a downloading level the little real time it needs between frames.
			Thread.Sleep( 1 );
		}
	}
}
