// Stand-ins for the SDKs the game calls: Adjust (records tracked events), Facebook (initialises at
// once and keeps the hide callback), Firebase Remote Config (reads the game's key=value file),
// Nice Vibrations (records the haptics), and the ad network (reports each ad shown).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace com.adjust.sdk {

	public class AdjustEvent {
		public readonly string eventToken;

		public AdjustEvent( string eventToken ) { this.eventToken = eventToken; }
	}

	public static class Adjust {
		public static readonly List<string> trackedTokens = new List<string>();

		public static void trackEvent( AdjustEvent adjustEvent ) => trackedTokens.Add( adjustEvent.eventToken );
	}
}

namespace Facebook.Unity {

	public delegate void InitDelegate();

	public delegate void HideUnityDelegate( bool isUnityShown );

	public static class FB {
		public static bool IsInitialized { get; private set; }
		public static int activations;
		public static HideUnityDelegate onHideUnity;

		public static void Init( InitDelegate onInitComplete, HideUnityDelegate onHide ) {
			IsInitialized = true;
			onHideUnity = onHide;
			onInitComplete();
		}

		public static void ActivateApp() => activations++;

		internal static void Reset() {
			IsInitialized = false;
			activations = 0;
			onHideUnity = null;
		}
	}
}

namespace Firebase.RemoteConfig {

	public struct ConfigValue {
		public string StringValue { get; internal set; }
	}

	public static class FirebaseRemoteConfig {
		/// <summary> The game's remote config: key=value lines in Resources/remote_config.txt. </summary>
		public static ConfigValue GetValue( string key, string configNamespace ) {
			string line = File.ReadLines( Path.Combine( UnityEngine.Resources.folder, "remote_config.txt" ) )
				.FirstOrDefault( l => l.Split( '=' )[0].Trim() == key );
			return new ConfigValue { StringValue = line == null ? "" : line.Substring( line.IndexOf( '=' ) + 1 ).Trim() };
		}
	}
}

namespace MoreMountains.NiceVibrations {

	public enum HapticTypes { Success, Warning, LightImpact }

	public static class MMVibrationManager {
		public static readonly List<HapticTypes> played = new List<HapticTypes>();

		public static void Haptic( HapticTypes type ) => played.Add( type );
	}
}

/// <summary> Stand-in for the ad network: shows no ad, logs and records each one asked for. </summary>
public static class AdNetwork {
	public static readonly List<string> shown = new List<string>();

	public static void Show( string adType ) {
		shown.Add( adType );
		UnityEngine.Debug.Log( "Ad shown: " + adType );
	}
}
