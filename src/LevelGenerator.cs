using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds the level from a level CSV: a header line, then one row per object with the columns
/// kind, colour, x, scale x, scale y, rotation, speed, directionXY, directionZ, boomerang,
/// frictionOrPattern, spin x, spin y, spin z, entryTime. Row 0 is the top of the level.
/// </summary>
public class LevelGenerator : MonoBehaviour {

	/// <summary> The row at which the last game ended. </summary>
	public static int gameOverLine;

	public int data_column_length;
	public int bestHeight;
	public int levelNumber;
	/// <summary> Index in materials of the player's colour: 0 or 2; 1 is neutral. </summary>
	public int playerColorIndex;
	public float rowHeight = 2f;

	public Material[] materials;
	/// <summary> 0 is frictionless, 1 is used after a hit. </summary>
	public PhysicMaterial[] physMats;
	public GameObject[] fracturedObstacles;
	public List<GameObject> allObstacles = new List<GameObject>();
	public PlayerController playerController;

	public GameObject blockPrefab;
	public GameObject glassPrefab;
	public GameObject holePrefab;
	public GameObject swapPrefab;

	private void Start() {
		levelNumber = BuildManager.isBuildModeActive ? SaveLoadManager.getCustomLevel() : SaveLoadManager.getLevel();
		if( BuildManager.isBuildModeActive && !string.IsNullOrEmpty( BuildManager.csvText ) ) {
			build( BuildManager.csvText );
		} else {
			// Past the last bundled level the game starts again from the first.
			TextAsset level = Resources.Load<TextAsset>( "Levels/_" + levelNumber.ToString( "000" ) ) ?? Resources.Load<TextAsset>( "Levels/_001" );
			build( level.text );
		}
		Debug.Log( "Level " + levelNumber + " built: " + data_column_length + " rows" );
		playerController.setColorAndShape( materials[playerColorIndex].color, playerColorIndex );
		GameManager.instance.startGame();
	}

	private void build( string csv ) {
		string[] rows = csv.Trim().Split( '\n' );
		data_column_length = rows.Length - 1;

		for( int row = 0; row < data_column_length; row++ ) {
			string[] column = rows[row + 1].TrimSplit( ',' );
			string kind = column[0];
			GameObject prefab = kind == "block" ? blockPrefab : kind == "glass" ? glassPrefab : kind == "hole" ? holePrefab : kind == "swap" ? swapPrefab : null;
			if( prefab == null ) {
				continue;
			}

			string info = "level " + levelNumber + ", row " + row;
			int color = column[1].ToInt( info );
			Vector3 position = new Vector3( column[2].ToFloat( info ), ( data_column_length - row ) * rowHeight, 0 );
			// Scales are in tenths, as Hole.SetAppearance takes them.
			Vector3 scale = new Vector3( column[3].ToFloat( info ), column[4].ToFloat( info ), 10 );
			int rotation = column[5].ToInt( info );

			GameObject obstacle = Instantiate( prefab, position, kind == "hole" ? Quaternion.identity : Quaternion.Euler( 0, 0, rotation ), transform );
			obstacle.name = row.ToString();
			allObstacles.Add( obstacle );

			if( kind == "hole" ) {
				obstacle.GetComponent<Hole>().SetAppearance( scale, position, rotation );
				continue;
			}
			obstacle.transform.localScale = scale / 10;

			if( kind == "block" ) {
				obstacle.tag = color == playerColorIndex ? "Friend" : color == 1 ? "Neutral" : "Enemy";
				obstacle.GetComponent<MeshRenderer>().material = materials[color];
			} else if( kind == "glass" ) {
				obstacle.GetComponent<Glass>().glassType = color;
			} else {
				obstacle.GetComponent<ColorSwap>().color = color;
			}

			CustomMotion motion = obstacle.GetComponent<CustomMotion>();
			if( motion != null ) {
				motion.setSpeedVector( column[6].ToInt( info ), column[7].ToInt( info ), column[8].ToInt( info ) );
				motion.setBoomerangOrFriction( column[9].ToInt( info ), column[10].ToInt( info ) );
				motion.setAngularVelocity( new Vector3( column[11].ToFloat( info ), column[12].ToFloat( info ), column[13].ToFloat( info ) ) );
				motion.setDelay( column[14].ToFloat( info ) );
			}
		}
	}

	/// <summary>
	/// Obstacles still ahead of the line (smaller row numbers) swap their Friend and Enemy tags.
	/// </summary>
	private IEnumerator SwapFriendEnemy( int line ) {
		foreach( GameObject obstacle in allObstacles ) {
			if( obstacle == null || obstacle.name.ToInt( "Obstacle name: " + obstacle.name ) >= line ) {
				continue;
			}
			if( obstacle.CompareTag( "Friend" ) ) {
				obstacle.tag = "Enemy";
			} else if( obstacle.CompareTag( "Enemy" ) ) {
				obstacle.tag = "Friend";
			}
		}
		yield break;
	}

	public void destroyLevel() {
		foreach( GameObject obstacle in allObstacles ) {
			Destroy( obstacle );
		}
		allObstacles.Clear();
		SceneManager.LoadScene( "Game" );
	}
}
