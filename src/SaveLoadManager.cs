using UnityEngine;

/// <summary>
/// Saved progress and settings, kept in PlayerPrefs.
/// </summary>
public static class SaveLoadManager {

	/// <summary> The level that the game plays, advanced by GameManager.nextLevel. </summary>
	public static int getLevel() {
		return PlayerPrefs.GetInt( "level", 1 );
	}

	public static void setLevel( int level ) {
		PlayerPrefs.SetInt( "level", level );
	}

	/// <summary> The level that the developer panel downloads. </summary>
	public static int getCustomLevel() {
		return PlayerPrefs.GetInt( "customLevel", 1 );
	}

	public static void setCustomLevel( int level ) {
		PlayerPrefs.SetInt( "customLevel", level );
	}

	public static int getLevelCycle() {
		return PlayerPrefs.GetInt( "levelCycle", -1 );
	}

	public static void setHighEndDevice( int value ) {
		PlayerPrefs.SetInt( "highEndDevice", value );
	}

	public static int getRateStatus() {
		return PlayerPrefs.GetInt( "rateStatus", 0 );
	}

	public static void setRateStatus( int status ) {
		PlayerPrefs.SetInt( "rateStatus", status );
	}

	public static void setAdminRights( int rights ) {
		PlayerPrefs.SetInt( "adminRights", rights );
	}

	/// <summary> Rights of 55 make an admin. </summary>
	public static bool isAdmin() {
		return PlayerPrefs.GetInt( "adminRights", 0 ) == 55;
	}

	public static int getCoin() {
		return PlayerPrefs.GetInt( "coin", 0 );
	}

	/// <summary> A negative amount takes coins away. </summary>
	public static void increaseCoin( int amount ) {
		PlayerPrefs.SetInt( "coin", getCoin() + amount );
	}

	public static bool vibrationActive() {
		return PlayerPrefs.GetInt( "vibration", 1 ) == 1;
	}
}
