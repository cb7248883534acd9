/*
 * Drives the game through the TestGame helpers and checks the splash screen, level building from
 * CSV rows, obstacle motion, holes, glass, colour swaps, dragging and winning a level. Every test
 * begins with Launch or StartGame, which reset the engine and the global flags the game keeps in
 * statics. Time moves only through Run, which steps whole frames of 1/60 s. Obstacles are found
 * with Row, which matches an object's name to its row number. Collisions and triggers are fired
 * directly with SendMessage and hand-built Collision values, not by physical contact.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayTests {

	static int Layer( string name ) => LayerMask.NameToLayer( name );

	[Fact]
	public void SplashResetsTheRateStatusAndLoadsGameAfterThreeAndAHalfSeconds() {
		// Run(3.4f) steps 204 frames and Run(0.2f) steps 12 more, so the switch to "Game" must
		// come after 3.4 s and no later than 3.6 s of game time.
		TestGame.Launch();
		// The rate status is set to 1 first, so reading 0 later shows that the splash reset it.
		SaveLoadManager.setRateStatus( 1 );
		SceneManager.LoadScene( "Splash" );
		TestGame.Run( 3.4f );
		Assert.Equal( 0, SaveLoadManager.getRateStatus() );
		Assert.Equal( "Splash", SceneManager.GetActiveScene().name );
		TestGame.Run( 0.2f );
		Assert.Equal( "Game", SceneManager.GetActiveScene().name );
	}

	[Fact]
	public void FourTapsThenTheOneTapButtonToggleAdminRights() {
		TestGame.Launch();
		SceneManager.LoadScene( "Splash" );
		// Taps(n) presses the three-tap button n times and then the one-tap button once. Three
		// presses or one press leave admin off, four presses turn it on, and four more turn it off
		// again.
		var splash = Object.FindObjectOfType<SceneTransmission>();
		void Taps( int count ) {
			for( int i = 0; i < count; i++ ) splash.OnThreeTapButton();
			splash.OnOneTapButton();
		}
		Taps( 3 );
		Taps( 1 );
		Assert.False( SaveLoadManager.isAdmin() );
		Assert.False( splash.adminIndicator.activeSelf );
		Taps( 4 );
		Assert.True( SaveLoadManager.isAdmin() );
		// A white indicator marks admin on and a red one marks it off. Before any toggle the
		// indicator is inactive.
		Assert.Equal( Color.white, splash.adminIndicator.GetComponent<SpriteRenderer>().color );
		Taps( 4 );
		Assert.False( SaveLoadManager.isAdmin() );
		Assert.Equal( Color.red, splash.adminIndicator.GetComponent<SpriteRenderer>().color );
	}

	[Fact]
	public void EveryCsvRowBecomesItsObjectTaggedByColour() {
		LevelGenerator level = TestGame.StartGame();
		// data_column_length is 10, yet only nine obstacles exist because Row(5) finds no object.
		// Row matches by name, so a row without an object gives null.
		Assert.Equal( 10, level.data_column_length );
		Assert.Equal( 9, level.allObstacles.Count );
		Assert.Null( level.Row( 5 ) );
		Assert.Equal( "Friend", level.Row( 0 ).tag );
		Assert.Equal( "Enemy", level.Row( 1 ).tag );
		Assert.Equal( "Neutral", level.Row( 3 ).tag );
		Assert.Equal( 2, level.Row( 2 ).GetComponent<ColorSwap>().color );
		Assert.Equal( 0, level.Row( 4 ).GetComponent<Glass>().glassType );
		// Positions are compared through ToString, which rounds each component, so float error
		// below the printed precision does not fail the check.
		Assert.Equal( new Vector3( -1.5f, 6, 0 ).ToString(), level.Row( 7 ).transform.position.ToString() );
		CustomMotion pattern = level.Row( 3 ).GetComponent<CustomMotion>();
		Assert.Equal( 1f, pattern.bmrg );
		Assert.Equal( 1, pattern.pattern );
		CustomMotion upward = level.Row( 7 ).GetComponent<CustomMotion>();
		// The values are compared to three decimal places, so any speed that rounds to 0.498
		// passes.
		Assert.Equal( 0.498f, upward.spdVec.y, 3 );
		Assert.Equal( 0.5f, upward.delay );
		Assert.Equal( 5f, upward.rot.z );
		Assert.True( GameManager.isRunning );
	}

	[Fact]
	public void ObstaclesWaitForTheCameraAndTheirDelayAndAHitFreesThem() {
		LevelGenerator level = TestGame.StartGame();
		CustomMotion upward = level.Row( 7 ).GetComponent<CustomMotion>();
		CustomMotion pattern = level.Row( 3 ).GetComponent<CustomMotion>();
		// After 0.3 s (18 frames), row 7 is still held kinematic. By 0.7 s (42 frames) its 0.5 s
		// delay has passed, and it moves at exactly spdVec on the Obstacle layer, while the
		// patterned row 3 is still held.
		TestGame.Run( 0.3f );
		Assert.True( upward.rigid.isKinematic );
		TestGame.Run( 0.4f );
		Assert.False( upward.rigid.isKinematic );
		Assert.Equal( upward.spdVec, upward.rigid.velocity );
		Assert.Equal( Layer( "Obstacle" ), upward.gameObject.layer );
		Assert.True( pattern.rigid.isKinematic );
		// At 3.2 s in total, the patterned obstacle runs its motion and has left its starting x.
		TestGame.Run( 2.5f );
		Assert.True( pattern.enabled );
		Assert.NotEqual( pattern.startPos.x, pattern.transform.position.x );

		// A hit on the floor leaves CustomMotion in place, but a hit on row 8's obstacle destroys
		// the component. Each check waits a frame because Unity's Destroy takes effect at the end
		// of the frame, and after that a destroyed component compares equal to null.
		upward.gameObject.SendMessage( "OnCollisionEnter", new Collision { gameObject = GameObject.Find( "Floor" ) } );
		TestGame.Run( 1 / 60f );
		Assert.True( upward != null );
		upward.gameObject.SendMessage( "OnCollisionEnter", new Collision { gameObject = level.Row( 8 ) } );
		TestGame.Run( 1 / 60f );
		Assert.True( upward == null );
		// The object outlives its lost motion component and now carries the second physics
		// material and a drag of 0.8.
		Assert.Same( level.physMats[1], level.Row( 7 ).GetComponent<Collider>().material );
		Assert.Equal( 0.8f, level.Row( 7 ).GetComponent<Rigidbody>().drag );
	}

	[Fact]
	public void HolePartsAreClampedInsideOrSetAgainstAWall() {
		LevelGenerator level = TestGame.StartGame();
		// Every hole gets the same 30 by 10 by 10 size and only its x changes, so the three cases
		// differ by placement alone.
		Hole Place( float x ) {
			var hole = Object.Instantiate( level.holePrefab, Vector3.zero, Quaternion.identity, null ).GetComponent<Hole>();
			hole.SetAppearance( new Vector3( 30, 10, 10 ), new Vector3( x, 0, 0 ), 0 );
			return hole;
		}
		Hole inside = Place( 2.3f ), left = Place( -5 ), right = Place( 5 );
		// At x 2.3 the hole is pulled in to 2.049, with a bridge 2 wide and no left wall. At -5
		// and 5 it is set at -2.849 and 2.849 against the matching wall, and the left case also
		// drops its left half circle.
		Assert.Equal( 2.049f, inside.transform.position.x, 3 );
		Assert.Equal( 2f, inside.bridge.localScale.x, 3 );
		Assert.Equal( 1f, inside.rightHalfCircle.localPosition.x, 3 );
		Assert.False( inside.leftWall.gameObject.activeSelf );
		Assert.Equal( -2.849f, left.transform.position.x, 3 );
		Assert.True( left.leftWall.gameObject.activeSelf );
		Assert.False( left.leftHalfCircle.gameObject.activeSelf );
		Assert.Equal( 2.849f, right.transform.position.x, 3 );
		Assert.True( right.rightWall.gameObject.activeSelf );
		// A hole placed this way no longer exists one frame later.
		TestGame.Run( 1 / 60f );
		Assert.True( inside == null );
	}

	[Fact]
	public void HoleTriggerLetsThingsInAndEndsTheGameWhenTheBallFallsDeep() {
		LevelGenerator level = TestGame.StartGame();
		// Row 6 is a hole whose child 5 is the trigger and child 4 the bridge. An obstacle that
		// enters moves to the HoleObstacles layer and stops colliding with the bridge.
		GameObject trigger = level.Row( 6 ).transform.GetChild( 5 ).gameObject;
		var bridge = level.Row( 6 ).transform.GetChild( 4 ).GetComponent<Collider>();
		var block = level.Row( 0 ).GetComponent<Collider>();
		var ball = level.playerController.GetComponent<Collider>();
		trigger.SendMessage( "OnTriggerEnter", bridge );
		trigger.SendMessage( "OnTriggerEnter", block );
		Assert.Equal( Layer( "HoleObstacles" ), block.gameObject.layer );
		Assert.True( Physics.GetIgnoreCollision( block, bridge ) );

		// Entering the hole makes the ball light (mass 1), moves it to the HolePlayer layer and
		// lets it pass through the bridge.
		trigger.SendMessage( "OnTriggerEnter", ball );
		Assert.True( GameManager.instance.touchController.inHole );
		Assert.Equal( 1f, ball.attachedRigidbody.mass );
		Assert.Equal( Layer( "HolePlayer" ), ball.gameObject.layer );
		Assert.True( Physics.GetIgnoreCollision( ball, bridge ) );
		// Leaving at local z 0.5 restores mass 1000, the Player layer and the bridge collisions,
		// and the game keeps running.
		ball.transform.localPosition = new Vector3( 0, 0, 0.5f );
		trigger.SendMessage( "OnTriggerExit", ball );
		Assert.False( GameManager.instance.touchController.inHole );
		Assert.Equal( 1000f, ball.attachedRigidbody.mass );
		Assert.Equal( Layer( "Player" ), ball.gameObject.layer );
		Assert.False( Physics.GetIgnoreCollision( ball, bridge ) );
		Assert.True( GameManager.isRunning );

		// Leaving at local z 0.9 ends the game, with the game-over line at 7 and a best height of
		// 3.
		ball.transform.localPosition = new Vector3( 0, 0, 0.9f );
		trigger.SendMessage( "OnTriggerExit", ball );
		Assert.Equal( 7, LevelGenerator.gameOverLine );
		Assert.Equal( 3, level.bestHeight );
		Assert.False( GameManager.isRunning );
		// After 1.1 s (66 frames) a new level generator is running, but the saved level is still
		// 1, so a loss does not advance it.
		TestGame.Run( 1.1f );
		Assert.NotSame( level, GameManager.instance.levelGenerator );
		Assert.True( GameManager.isRunning );
		Assert.Equal( 1, SaveLoadManager.getLevel() );
	}

	[Fact]
	public void LeavingTheBorderEndsTheGameAtTheFillRateLineKeepingTheBestHeight() {
		LevelGenerator level = TestGame.StartGame();
		TestGame.Run( 2.5f );
		GameObject border = GameObject.Find( "Border" );
		var ball = level.playerController.GetComponent<Collider>();
		border.SendMessage( "OnTriggerEnter", ball );
		Assert.True( GameManager.instance.touchController.inHole );
		border.SendMessage( "OnTriggerExit", ball );
		Assert.Equal( 7, LevelGenerator.gameOverLine );
		Assert.Equal( 3, level.bestHeight );
		Assert.False( GameManager.isRunning );
		// A second exit with the best height raised to 5 leaves it at 5, so the exit does not
		// lower a higher best height.
		level.bestHeight = 5;
		border.SendMessage( "OnTriggerExit", ball );
		Assert.Equal( 5, level.bestHeight );
	}

	[Fact]
	public void GlassBreaksOnAFastHitOrThePlayerOnly() {
		LevelGenerator level = TestGame.StartGame();
		GameObject glass = level.Row( 4 );
		// A hit from row 0 at a relative speed of 19 leaves the glass whole, while a hit at 21
		// breaks it, so the threshold lies between the two.
		glass.SendMessage( "OnCollisionEnter", new Collision { gameObject = level.Row( 0 ), relativeVelocity = new Vector3( 0, 19, 0 ) } );
		TestGame.Run( 1 / 60f );
		Assert.True( glass != null );
		glass.SendMessage( "OnCollisionEnter", new Collision { gameObject = level.Row( 0 ), relativeVelocity = new Vector3( 0, 21, 0 ) } );
		TestGame.Run( 1 / 60f );
		Assert.True( glass == null );
		// The broken pane is replaced by a fractured object added last to allObstacles. It keeps
		// the row name "4", sits at (0, 12, 0) with scale (3, 0.3, 1), and its first piece starts
		// with an upward speed of 5.25.
		GameObject fractured = level.allObstacles[level.allObstacles.Count - 1];
		Assert.Equal( "4", fractured.name );
		Assert.Equal( new Vector3( 0, 12, 0 ).ToString(), fractured.transform.position.ToString() );
		Assert.Equal( new Vector3( 3, 0.3f, 1 ).ToString(), fractured.transform.localScale.ToString() );
		Assert.Equal( 5.25f, fractured.transform.GetChild( 0 ).GetComponent<Rigidbody>().velocity.y );

		GameObject pane = Object.Instantiate( level.glassPrefab, Vector3.zero, Quaternion.identity, level.transform );
		pane.GetComponent<Glass>().glassType = 0;
		// A fresh pane of type 0 breaks on a touch from the player even with zero relative
		// velocity.
		pane.SendMessage( "OnCollisionEnter", new Collision { gameObject = level.playerController.gameObject } );
		TestGame.Run( 1 / 60f );
		Assert.True( pane == null );
	}

	[Fact]
	public void SwapZoneSwapsThePlayerColourOnceAndRetagsPassingObstacles() {
		LevelGenerator level = TestGame.StartGame();
		// One frame lets the zone colour its particles: the first system takes material 2's colour
		// and the second takes material 0's.
		TestGame.Run( 1 / 60f );
		GameObject zone = level.Row( 2 );
		Assert.Equal( level.materials[2].color, zone.transform.GetChild( 0 ).GetComponent<ParticleSystem>().main.startColor );
		Assert.Equal( level.materials[0].color, zone.transform.GetChild( 1 ).GetComponent<ParticleSystem>().main.startColor );
		var ball = level.playerController.GetComponent<Collider>();
		// The ball's first pass swaps the Friend and Enemy tags, turning row 0 into Enemy and row
		// 1 into Friend. It also sets the player to colour 2, plays the swap clip and spawns a
		// shell in material 0's colour.
		zone.SendMessage( "OnTriggerEnter", ball );
		Assert.Equal( "Enemy", level.Row( 0 ).tag );
		Assert.Equal( "Friend", level.Row( 1 ).tag );
		Assert.Equal( "Friend", level.Row( 8 ).tag );
		Assert.Equal( 2, level.playerColorIndex );
		Assert.Equal( level.materials[2].color, ball.GetComponent<MeshRenderer>().material.color );
		AudioSource audio = level.playerController.soundManager.audioSource;
		Assert.Same( level.playerController.soundManager.colorSwapClip, audio.lastPlayed );
		ShellFadeOut shell = Object.FindObjectOfType<ShellFadeOut>();
		Assert.Equal( level.materials[0].color, shell.color );
		// The shell still exists after 1.3 s and is gone by 1.5 s.
		TestGame.Run( 1.3f );
		Assert.True( shell != null );
		TestGame.Run( 0.2f );
		Assert.True( shell == null );

		// Clearing lastPlayed lets the second pass show that no sound plays. The tags also stay as
		// they are, so the player's swap happens only once.
		audio.lastPlayed = null;
		zone.SendMessage( "OnTriggerEnter", ball );
		Assert.Equal( "Enemy", level.Row( 0 ).tag );
		Assert.Null( audio.lastPlayed );

		// An obstacle crossing the zone takes the tag Friend, the name "2" and material 2.
		GameObject passing = level.Row( 7 );
		zone.SendMessage( "OnTriggerEnter", passing.GetComponent<Collider>() );
		Assert.Equal( "Friend", passing.tag );
		Assert.Equal( "2", passing.name );
		Assert.Same( level.materials[2], passing.GetComponent<MeshRenderer>().material );
	}

	[Fact]
	public void DraggingMovesTheBallWithTheFingerAndReleasedItFollowsTheCamera() {
		TestGame.StartGame();
		TouchController touch = GameManager.instance.touchController;
		// Moving the pointer 100 pixels right over one frame gives a sideways speed of about 5.04.
		Input.mousePosition = new Vector3( 500, 500, 0 );
		Input.mouseButton = Input.mouseButtonDown = true;
		TestGame.Run( 1 / 60f );
		Input.mousePosition = new Vector3( 600, 500, 0 );
		TestGame.Run( 1 / 60f );
		Assert.Equal( 5.04f, touch.rb.velocity.x, 2 );
		Assert.True( touch.rb.transform.position.x > 0 );

		// Once released and stopped, the ball is pushed upward again within one frame. While
		// inHole is set, it stays at rest.
		Input.mouseButton = false;
		touch.rb.velocity = Vector3.zero;
		TestGame.Run( 1 / 60f );
		Assert.True( touch.rb.velocity.y > 0 );

		touch.inHole = true;
		touch.rb.velocity = Vector3.zero;
		TestGame.Run( 1 / 60f );
		Assert.Equal( Vector3.zero, touch.rb.velocity );

		// A touch that begins on a frame with no physics step still measures from where it began.
		touch.inHole = false;
		Input.mousePosition = new Vector3( 100, 900, 0 );
		Input.mouseButton = Input.mouseButtonDown = true;
		Engine.Step( 1 / 120f );
		Input.mousePosition = new Vector3( 200, 900, 0 );
		Engine.Step( 1 / 120f );
		Assert.Equal( 5.04f, touch.rb.velocity.x, 2 );
	}

	[Fact]
	public void ReachingTheTopWinsTheLevelAndLoadsTheNextOne() {
		LevelGenerator level = TestGame.StartGame();
		// The level is still running at 9.5 s and is won by 10.5 s, and winning empties the fill
		// rate.
		TestGame.Run( 9.5f );
		Assert.True( GameManager.isRunning );
		TestGame.Run( 1f );
		Assert.False( GameManager.isRunning );
		Assert.Equal( 0f, GameManager.instance.uiManager.fillRate );
		// Another 1.1 s later, level 2 is saved and built, with a data_column_length of 8.
		TestGame.Run( 1.1f );
		Assert.Equal( 2, SaveLoadManager.getLevel() );
		Assert.Equal( 2, GameManager.instance.levelGenerator.levelNumber );
		Assert.Equal( 8, GameManager.instance.levelGenerator.data_column_length );
	}
}
