/*
 * Checks the saved defaults after a fresh launch, the admin flag set through admin rights, and
 * which event names AdjustManager passes on to Adjust.
 */
using System;
using com.adjust.sdk;
using Xunit;

public class SaveAndEventTests {

	[Fact]
	public void SavedValuesStartAtTheirDefaultsAndRights55MakeAnAdmin() {
		TestGame.Launch();
		Assert.Equal( 1, SaveLoadManager.getCustomLevel() );
		Assert.Equal( -1, SaveLoadManager.getLevelCycle() );
		Assert.True( SaveLoadManager.vibrationActive() );
		Assert.False( SaveLoadManager.isAdmin() );
		SaveLoadManager.setAdminRights( 55 );
		Assert.True( SaveLoadManager.isAdmin() );
		SaveLoadManager.setAdminRights( 12 );
		Assert.False( SaveLoadManager.isAdmin() );
	}

	[Fact]
	public void OnlyKnownEventNamesReachAdjust() {
		TestGame.Launch();
		// Only "rewarded" yields a tracked token. "lvl12" and "unknown" are dropped, and a
		// two-letter name throws.
		AdjustManager.LogEvent( "rewarded" );
		AdjustManager.LogEvent( "lvl12" );
		AdjustManager.LogEvent( "unknown" );
		Assert.Equal( new[] { "ADJUST_TOKEN_REWARDED" }, Adjust.trackedTokens );
		Assert.Throws<ArgumentOutOfRangeException>( () => AdjustManager.LogEvent( "ab" ) );
	}
}
