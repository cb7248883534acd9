// The part Unity does from the game's scene and prefab files: builds "Splash" and "Game" with
// their objects, components and wired fields. Prefabs, sprites, textures and sounds are blank
// placeholders.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Objects passed through Engine.MakePrefab leave the scene's roots, so Engine.Scene never walks
/// them and LoadNow gives them no Awake; the scripts holding them make scene copies with
/// Instantiate.
/// </summary>
public static class Scenes {

	/// <summary> Where BuildManager downloads the levels from: the level server stand-in. </summary>
	public static string levelsUrl;

	/// <summary>
	/// Must run before the first SceneManager.LoadScene, and the names must match the ones loaded
	/// elsewhere: Program loads "Splash" and GameManager reloads "Game".
	/// </summary>
	public static void Register() {
		SceneManager.Register( "Splash", BuildSplash );
		SceneManager.Register( "Game", BuildGame );
	}

	/// <summary>
	/// Every object gets a tag, "Untagged" when none is given, and a null parent leaves it at the
	/// top of the hierarchy.
	/// </summary>
	static GameObject Make( string name, Transform parent = null, string tag = "Untagged" ) {
		var go = new GameObject( name ) { tag = tag };
		go.transform.parent = parent;
		return go;
	}

	/// <summary>
	/// Each call makes a new object named after the component and returns the component, not the
	/// object.
	/// </summary>
	static T Add<T>( string name, Transform parent = null ) where T : Component, new() => Make( name, parent ).AddComponent<T>();

	/// <summary>
	/// Each call makes its own material; Color with three channels gives alpha 1.
	/// </summary>
	static Material Paint( float r, float g, float b ) => new Material { color = new Color( r, g, b ) };

	/// <summary> One blank placeholder per Pattern value, in enum order. </summary>
	static T[] Placeholders<T>() where T : Object, new() {
		// Index i gets the placeholder named after (Pattern)i, which lines up only while Pattern's
		// values run from 0 without gaps.
		var art = new T[Enum.GetNames( typeof( Pattern ) ).Length];
		for( int i = 0; i < art.Length; i++ ) art[i] = new T { name = ( ( Pattern )i ).ToString() };
		return art;
	}

	/// <summary>
	/// The admin indicator is built inactive, so it stays hidden until a script activates it.
	/// </summary>
	static void BuildSplash() {
		var splash = Add<SceneTransmission>( "SceneTransmission" );
		splash.adminIndicator = Make( "AdminIndicator" );
		splash.adminIndicator.AddComponent<SpriteRenderer>();
		splash.adminIndicator.SetActive( false );
		Add<QualityController>( "QualityController" );
		Add<FacebookSDK>( "FacebookSDK" );
	}

	/// <summary>
	/// All five of GameManager's references are filled here; UIManager.Update reads levelGenerator
	/// and cameraController through GameManager.instance every frame, so both must be set before
	/// the first Update.
	/// </summary>
	static void BuildGame() {
		var game = Add<GameManager>( "GameManager" );
		game.uiManager = Add<UIManager>( "UIManager" );
		Add<AdManager>( "AdManager" );
		Add<FPSIndicator>( "FPSIndicator" );

		// CameraController.FixedUpdate sets this Rigidbody's velocity, and Engine.Step moves the
		// camera by it because the body is not kinematic.
		game.cameraController = Add<CameraController>( "Main Camera" );
		game.cameraController.rigid = game.cameraController.gameObject.AddComponent<Rigidbody>();
		// As a child of the camera, the border stays 9 units below it while the camera scrolls up.
		var border = Add<BorderTrigger>( "Border", game.cameraController.transform );
		border.gameObject.AddComponent<Collider>();
		border.transform.localPosition = new Vector3( 0, -9, 0 );

		var floor = Make( "Floor", null, "Floor" );
		floor.AddComponent<Collider>();
		game.patternController = floor.AddComponent<PatternController>();
		// One material serves both the renderer and patternController.floorMaterial, so a change
		// made through either shows on the floor.
		game.patternController.floorMaterial = floor.AddComponent<MeshRenderer>().material = new Material();
		game.patternController.patternTextures = Placeholders<Texture>();

		// TouchController sits on the parent "Player" object, while the ball child holds the
		// Rigidbody, collider and PlayerController.
		game.touchController = Add<TouchController>( "Player" );
		var ball = Make( "Ball", game.touchController.transform, "Player" );
		ball.SetLayer( "Player" );
		game.touchController.rb = ball.AddComponent<Rigidbody>();
		game.touchController.rb.mass = 1000;
		ball.AddComponent<Collider>();
		ball.AddComponent<MeshRenderer>().material = new Material();
		var player = ball.AddComponent<PlayerController>();
		// SoundManager lives on its own root object and is reached through player.soundManager;
		// its AudioSource and clip are wired here so PlayColorSwapSound has both.
		player.soundManager = Add<SoundManager>( "SoundManager" );
		player.soundManager.audioSource = player.soundManager.gameObject.AddComponent<AudioSource>();
		player.soundManager.colorSwapClip = new AudioClip();
		player.ballShellPref = ShellPrefab();

		var level = Add<LevelGenerator>( "LevelGenerator" );
		game.levelGenerator = level;
		level.playerController = player;
		// Index 0 is red, 1 grey and 2 blue; with playerColorIndex 2, LevelGenerator.build tags a
		// colour 2 block "Friend", a colour 1 block "Neutral" with this grey, and a colour 0 block
		// "Enemy" painted red.
		level.materials = new[] { Paint( 0.9f, 0.2f, 0.3f ), Paint( 0.5f, 0.5f, 0.5f ), Paint( 0.2f, 0.5f, 0.9f ) };
		level.physMats = new[] { new PhysicMaterial(), new PhysicMaterial() };
		// Made into prefabs, these templates leave the scene, and LevelGenerator.build
		// instantiates one copy per matching CSV row.
		level.blockPrefab = Engine.MakePrefab( Obstacle( "Block" ) );
		var glass = Obstacle( "Glass" );
		glass.AddComponent<Glass>();
		level.glassPrefab = Engine.MakePrefab( glass );
		level.fracturedObstacles = new[] { FracturedGlassPrefab() };
		level.holePrefab = HolePrefab();
		level.swapPrefab = SwapPrefab();

		BuildPanel( level );
		Shop();
	}

	/// <summary>
	/// Kinematic, so Engine.Step never moves it by velocity; CustomMotion receives each row's
	/// speed, boomerang, spin and delay from LevelGenerator.build.
	/// </summary>
	static GameObject Obstacle( string name ) {
		var obstacle = Make( name );
		obstacle.AddComponent<Rigidbody>().isKinematic = true;
		obstacle.AddComponent<Collider>();
		obstacle.AddComponent<MeshRenderer>().material = new Material();
		obstacle.AddComponent<CustomMotion>();
		return obstacle;
	}

	/// <summary>
	/// Three shards, each with its own Rigidbody and Collider, under one root that becomes the
	/// prefab.
	/// </summary>
	static GameObject FracturedGlassPrefab() {
		var root = Make( "FracturedGlass" );
		for( int i = 0; i < 3; i++ ) {
			var shard = Make( "Shard", root.transform );
			shard.AddComponent<Rigidbody>();
			shard.AddComponent<Collider>();
		}
		return Engine.MakePrefab( root );
	}

	/// <summary>
	/// Parts are tagged "Hole": the walls start inactive and the half circles and bridge active,
	/// while the layer changer keeps the default tag and carries the HoleTrigger.
	/// </summary>
	static GameObject HolePrefab() {
		var root = Make( "Hole" );
		var hole = root.AddComponent<Hole>();
		Transform Part( string name, bool active ) {
			var part = Make( name, root.transform, "Hole" );
			part.AddComponent<Collider>();
			part.SetActive( active );
			return part.transform;
		}
		hole.leftWall = Part( "LeftWall", false );
		hole.rightWall = Part( "RightWall", false );
		hole.leftHalfCircle = Part( "LeftHalfCircle", true );
		hole.rightHalfCircle = Part( "RightHalfCircle", true );
		hole.bridge = Part( "Bridge", true );
		hole.layerChanger = Make( "LayerChanger", root.transform ).transform;
		hole.layerChanger.gameObject.AddComponent<Collider>();
		hole.layerChanger.gameObject.AddComponent<HoleTrigger>();
		return Engine.MakePrefab( root );
	}

	/// <summary>
	/// Two particle children sit under the zone, whose ColorSwap gets its colour from
	/// LevelGenerator.build.
	/// </summary>
	static GameObject SwapPrefab() {
		var zone = Make( "ColorSwap" );
		zone.AddComponent<Collider>();
		zone.AddComponent<ColorSwap>();
		Make( "Particles", zone.transform ).AddComponent<ParticleSystem>();
		Make( "Particles", zone.transform ).AddComponent<ParticleSystem>();
		return Engine.MakePrefab( zone );
	}

	/// <summary>
	/// When the shell is instantiated, Engine.Clone points the copy's shellParts at the copy's own
	/// two children, since it remaps arrays of engine objects.
	/// </summary>
	static GameObject ShellPrefab() {
		var shell = Make( "BallShell" );
		var fade = shell.AddComponent<ShellFadeOut>();
		fade.fractureMat = new Material();
		fade.shellParts = new[] { Make( "ShellPart", shell.transform ), Make( "ShellPart", shell.transform ) };
		return Engine.MakePrefab( shell );
	}

	/// <summary>
	/// build.levelsUrl is copied from Scenes.levelsUrl when "Game" is built, so Program must set it
	/// before the first load; the previous-level button starts non-interactable.
	/// </summary>
	static void BuildPanel( LevelGenerator level ) {
		var build = Add<BuildManager>( "BuildManager" );
		build.levelGenerator = level;
		build.levelsUrl = levelsUrl;
		build.buildButtonImg = Add<Image>( "BuildButton", build.transform );
		build.buildPanel = Make( "BuildPanel", build.transform );
		Transform panel = build.buildPanel.transform;
		build.nextLevelButton = Add<Button>( "NextLevelButton", panel );
		build.prevLevelButton = Add<Button>( "PrevLevelButton", panel );
		build.prevLevelButton.interactable = false;
		build.levelNoInput = Add<InputField>( "LevelNoInput", panel );
		build.appVersionText = Add<Text>( "AppVersion", panel );
		Add<InputField>( "CameraSpeedInput", panel );
		Add<InputField>( "SensitivityInput", panel );
	}

	/// <summary>
	/// The shop item is built as one template; on Instantiate its text, image and child-object
	/// fields are remapped to the copy's own children, and the Selected mark starts hidden.
	/// </summary>
	static void Shop() {
		var shop = Add<ShopController>( "Shop" );
		shop.holder = Make( "Holder", shop.transform ).transform;
		shop.coinText = Add<Text>( "CoinText", shop.transform );
		shop.previews = Placeholders<Sprite>();
		var item = Make( "ShopItem" ).AddComponent<ShopItem>();
		item.priceText = Add<Text>( "Price", item.transform );
		item.secondPrice = Add<Text>( "SecondPrice", item.transform );
		item.coinBG = Add<Image>( "CoinBackground", item.transform );
		item.preview = Add<Image>( "Preview", item.transform );
		item.confirm = Make( "Confirm", item.transform );
		item.buy = Make( "Buy", item.transform );
		item.selected = Make( "Selected", item.transform );
		item.selected.SetActive( false );
		shop.itemPrefab = Engine.MakePrefab( item.gameObject );
	}
}
