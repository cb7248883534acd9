/*
 * Shows an interstitial or a rewarded ad through AdNetwork and logs the same event name to
 * AdjustManager; Awake publishes the single instance.
 */
using UnityEngine;

public class AdManager : MonoBehaviour {

	public static AdManager instance;

	private void Awake() {
		instance = this;
	}

	public void ShowTestInterstitial() {
		AdNetwork.Show( "interstitial" );
		AdjustManager.LogEvent( "interstitial" );
	}

	public void showRewarded() {
		AdNetwork.Show( "rewarded" );
		AdjustManager.LogEvent( "rewarded" );
	}
}
