using System;
using Facebook.Unity;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class DeviceTests {

	/// <summary> Launches at the splash and plays three runs of the game; the slow frame falls in the second. </summary>
	static void PlayThreeRuns( bool slowFrame ) {
		TestGame.Launch();
		SceneManager.LoadScene( "Splash" );
		Assert.Equal( 2, QualitySettings.GetQualityLevel() );
		// Running 3.6 s gets past the splash into a running game. After each gameOver, 1.1 s lets
		// the next run start, which the isRunning check at the top of the loop needs.
		// Engine.Step(1/30f) inserts one frame twice as long as 1/60 s.
		TestGame.Run( 3.6f );
		for( int run = 0; run < 3; run++ ) {
			Assert.True( GameManager.isRunning );
			if( run == 1 && slowFrame ) Engine.Step( 1 / 30f );
			GameManager.instance.gameOver( false );
			TestGame.Run( 1.1f );
		}
	}

	[Fact]
	public void QualityRisesAfterThreeSteadyRunsAndOneSlowFrameKeepsIt() {
		PlayThreeRuns( false );
		// Three steady runs raise quality from 2 to 3 and store the device as high end.
		Assert.Equal( 3, QualitySettings.GetQualityLevel() );
		Assert.Equal( 1, PlayerPrefs.GetInt( "highEndDevice" ) );
		// Reloading the splash must not create a second QualityController.
		SceneManager.LoadScene( "Splash" );
		TestGame.Run( 1 / 60f );
		Assert.Single( Object.FindObjectsOfType<QualityController>() );

		// A single 1/30 s frame is enough to keep quality at 2 and store 0.
		PlayThreeRuns( true );
		Assert.Equal( 2, QualitySettings.GetQualityLevel() );
		Assert.Equal( 0, PlayerPrefs.GetInt( "highEndDevice" ) );
	}

	[Fact]
	public void AMeasuredDeviceIsNotMeasuredAgain() {
		TestGame.Launch();
		// A saved levelCycle before the splash counts as already measured, so no controller is
		// created and quality stays at 0.
		PlayerPrefs.SetInt( "levelCycle", 0 );
		SceneManager.LoadScene( "Splash" );
		TestGame.Run( 1 / 60f );
		Assert.Empty( Object.FindObjectsOfType<QualityController>() );
		Assert.Equal( 0, QualitySettings.GetQualityLevel() );
	}

	[Fact]
	public void FacebookInitialisesOnceSurvivesReloadsAndPausesWhileHidden() {
		TestGame.Launch();
		SceneManager.LoadScene( "Splash" );
		// Initialisation happens inside the splash load itself, before any frame runs.
		Assert.True( FB.IsInitialized );
		Assert.Equal( 1, FB.activations );
		TestGame.Run( 3.6f );
		TestGame.Play();
		Assert.Single( Object.FindObjectsOfType<FacebookSDK>() );
		SceneManager.LoadScene( "Splash" );
		TestGame.Run( 1 / 60f );
		Assert.Single( Object.FindObjectsOfType<FacebookSDK>() );
		// The reload keeps one FacebookSDK object but activates the app a second time.
		Assert.Equal( 2, FB.activations );
		// Hiding the app pauses time (timeScale 0), and showing it again restores 1.
		FB.onHideUnity( false );
		Assert.Equal( 0f, Time.timeScale );
		FB.onHideUnity( true );
		Assert.Equal( 1f, Time.timeScale );
	}

	[Fact]
	public void FpsLabelShowsTheSmoothedFrameTime() {
		TestGame.StartGame();
		TestGame.Run( 2 );
		// At 60 fps a frame takes 1000 / 60 = 16.67 ms, shown to one decimal place.
		Assert.Equal( "16.7 ms (60 fps)", GUI.lastLabel );
	}

	[Fact]
	public void VibrationFollowsTheSettingAndTheApiLevel() {
		TestGame.Launch();
		// With vibration off, no haptic plays at all.
		PlayerPrefs.SetInt( "vibration", 0 );
		VibrationManager.Vibrate( HapticTypes.Success );
		Assert.Empty( MMVibrationManager.played );
		PlayerPrefs.SetInt( "vibration", 1 );
		// At API level 24 only Success gets through; from 25, light impact and warning play too,
		// which gives the three recorded types in order.
		AndroidJavaClass.sdkInt = 24;
		VibrationManager.Vibrate( HapticTypes.LightImpact );
		VibrationManager.Vibrate( HapticTypes.Warning );
		VibrationManager.Vibrate( HapticTypes.Success );
		AndroidJavaClass.sdkInt = 25;
		VibrationManager.Vibrate( HapticTypes.LightImpact );
		VibrationManager.Vibrate( HapticTypes.Warning );
		Assert.Equal( new[] { HapticTypes.Success, HapticTypes.LightImpact, HapticTypes.Warning }, MMVibrationManager.played );
	}

	[Fact]
	public void LineSpawnerTakesCreatorCollidersAndUnseenObjectsAreDestroyed() {
		TestGame.Launch();
		var spawner = new GameObject( "LineSpawner" ).AddComponent<LineSpawner>();
		var creator = new GameObject( "Line" ) { tag = "Creator" };
		var other = new GameObject( "Other" );
		// SendMessage calls the spawner's trigger handler directly. The Creator-tagged object
		// loses its Collider2D, and the untagged one keeps its Collider2D.
		spawner.gameObject.SendMessage( "OnTriggerEnter2D", creator.AddComponent<Collider2D>() );
		spawner.gameObject.SendMessage( "OnTriggerEnter2D", other.AddComponent<Collider2D>() );
		var unseen = new GameObject( "Unseen" ).AddComponent<VisibilityTracker>();
		unseen.gameObject.SendMessage( "OnBecameInvisible", null );
		// One frame is run because Destroy takes effect only at the end of a frame; after it, the
		// destroyed tracker compares equal to null.
		TestGame.Run( 1 / 60f );
		Assert.True( creator != null );
		Assert.False( creator.HasComponent<Collider2D>() );
		Assert.True( other.HasComponent<Collider2D>() );
		Assert.True( unseen == null );
	}

	[Fact]
	public void ParsingHelpersConvertOrThrow() {
		// An empty string gives 0 and malformed text throws ArgumentException. ToColor accepts hex
		// with or without '#', and TrimSplit trims each piece and keeps the empty one.
		Assert.Equal( 0, "".ToInt() );
		Assert.Equal( -42, "-42".ToInt() );
		Assert.Throws<ArgumentException>( () => "4x".ToInt() );
		Assert.Equal( 7, '7'.ToInt() );
		Assert.Throws<ArgumentException>( () => 'x'.ToInt() );
		Assert.Equal( 0f, "".ToFloat() );
		Assert.Equal( 1.5f, "1.5".ToFloat() );
		Assert.Throws<ArgumentException>( () => "a".ToFloat() );
		Assert.Equal( new Color( 1, 0, 0 ), "#FF0000".ToColor() );
		Assert.Equal( new Color( 0, 0, 1 ), "0000FF".ToColor() );
		Assert.Throws<ArgumentException>( () => "nope".ToColor() );
		Assert.Equal( new[] { "a", "", "b" }, " a , ,b ".TrimSplit( ',' ) );
		Assert.Equal( "Hello", "hello".UppercaseFirstLetter() );
		Assert.Equal( "", "".UppercaseFirstLetter() );
	}

	[Fact]
	public void NumberHelpersIncludeBothEnds() {
		// 3^4 = 3·3·3·3 = 81, and any base to the power 0 gives 1.
		Assert.Equal( 81, 3.ToPowerOf( 4 ) );
		Assert.Equal( 1, 5.ToPowerOf( 0 ) );
		Assert.True( 1f.IsBetween( 1, 2 ) );
		Assert.True( 2f.IsBetween( 1, 2 ) );
		// In float, 2 + 1e-7 rounds to exactly 2, since floats near 2 lie about 2.4e-7 apart, so
		// this case checks the upper end again.
		Assert.True( ( 2 + 1e-7f ).IsBetween( 1, 2 ) );
		Assert.False( 2.01f.IsBetween( 1, 2 ) );
	}

	[Fact]
	public void ObjectHelpersSetAndMeasure() {
		TestGame.Launch();
		var go = new GameObject();
		go.transform.SetPositionX( 3 );
		go.transform.AddPositionY( 1.5f );
		go.transform.SetLocalScaleY( 2 );
		go.transform.rotation = Quaternion.Euler( 0, 0, 90 );
		Assert.Equal( new Vector3( 3, 1.5f, 0 ), go.transform.position );
		// Without a collider, Size is the scale (1, 2, 1) turned 90° about z: (x, y) becomes (-y,
		// x), giving (-2, 1, 1). The values are compared as strings because the rotation leaves
		// float error that two decimals hide.
		Assert.Equal( new Vector3( -2, 1, 1 ).ToString(), go.Size().ToString() );
		go.AddComponent<Collider>();
		// With a collider, Size gives the unrotated (1, 2, 1).
		Assert.Equal( new Vector3( 1, 2, 1 ), go.Size() );
		Assert.True( go.HasComponent<Collider>() );
		Assert.False( go.HasComponent<Rigidbody>() );
		go.SetLayer( "Obstacle" );
		Assert.Equal( LayerMask.NameToLayer( "Obstacle" ), go.layer );
		go.SetLayer( "Missing" );
		// An unknown layer name gives -1 from NameToLayer, and SetLayer stores it as given.
		Assert.Equal( -1, go.layer );
		var sounds = new[] { go.AddComponent<AudioSource>(), go.AddComponent<AudioSource>() };
		go.DisableComponents<AudioSource>();
		Assert.All( sounds, s => Assert.False( s.enabled ) );
		go.EnableComponents<AudioSource>();
		Assert.All( sounds, s => Assert.True( s.enabled ) );
	}

	[Fact]
	public void FillRateCoroutineReachesItsFinalFillAndRejectsZeroTime() {
		TestGame.Launch();
		var image = new GameObject().AddComponent<Image>();
		image.StartCoroutine( image.fillRateCoroutine( 0.2f, 0.6f, 0.5f ) );
		// Filling from 0.2 to 0.6 over 0.5 s should be near 0.4 at 0.25 s; after 0.55 s in all it
		// must have reached 0.6.
		TestGame.Run( 0.25f );
		Assert.InRange( image.fillAmount, 0.35f, 0.45f );
		TestGame.Run( 0.3f );
		Assert.InRange( image.fillAmount, 0.6f, 0.62f );
		// A zero duration throws ArgumentException within the StartCoroutine call.
		Assert.Throws<ArgumentException>( () => image.StartCoroutine( image.fillRateCoroutine( 0, 1, 0 ) ) );
	}
}
