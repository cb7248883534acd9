// Stand-in for UnityEngine's static services (Time, Debug, Application, QualitySettings,
// PlayerPrefs, Resources, WWW, Input, Screen, GUI, LayerMask), its coroutine waits, and the device
// behind AndroidJavaClass. PlayerPrefs lives in memory; WWW makes a real HTTP GET.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {

	public static class Time {
		public static float time;
		public static float deltaTime;
		public static float unscaledDeltaTime;
		public static float timeScale = 1;
		/// <summary> The physics step; a frame shorter than it may run no FixedUpdate. </summary>
		public static float fixedDeltaTime = 1 / 60f;
	}

	public static class Debug {
		public static void Log( object message ) => Console.WriteLine( message );
	}

	public static class Application {
		public static string version = "1.0";
		public static int targetFrameRate;
	}

	public static class QualitySettings {
		internal static int level;

		public static void SetQualityLevel( int index ) => level = index;
		public static int GetQualityLevel() => level;
	}

	public static class PlayerPrefs {
		internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt( string key, int defaultValue = 0 ) => values.TryGetValue( key, out int value ) ? value : defaultValue;
		public static void SetInt( string key, int value ) => values[key] = value;
	}

	public static class Resources {
		/// <summary> The game's Resources folder, copied beside the program. </summary>
		public static string folder => Path.Combine( AppContext.BaseDirectory, "Resources" );

		/// <summary> Reads Resources/path with any extension as a TextAsset; null when there is none. </summary>
		public static T Load<T>( string path ) where T : Object {
			string dir = Path.Combine( folder, Path.GetDirectoryName( path ) );
			string[] files = Directory.Exists( dir ) ? Directory.GetFiles( dir, Path.GetFileName( path ) + ".*" ) : new string[0];
			return files.Length == 0 ? null : new TextAsset { name = Path.GetFileName( path ), text = File.ReadAllText( files[0] ) } as T;
		}
	}

	/// <summary> An HTTP GET; text is the body whatever the status, empty when nothing answers. </summary>
	public class WWW : IDisposable {
		static readonly HttpClient client = new HttpClient();
		readonly Task<string> download;

		public WWW( string url ) {
			download = Get( url );
		}

		static async Task<string> Get( string url ) {
			try {
				using HttpResponseMessage response = await client.GetAsync( url );
				return await response.Content.ReadAsStringAsync();
			} catch( Exception ) {
				return "";
			}
		}

		public bool isDone => download.IsCompleted;
		public string text => isDone ? download.Result : "";

		/// <summary> The download holds no native buffers here, so there is nothing to release. </summary>
		public void Dispose() { }
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds( float seconds ) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	public class WaitUntil {
		internal readonly Func<bool> predicate;

		public WaitUntil( Func<bool> predicate ) { this.predicate = predicate; }
	}

	/// <summary> State that the caller sets: the pointer and the first button. Down lasts one frame. </summary>
	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseButton;
		public static bool mouseButtonDown;

		public static bool GetMouseButton( int button ) => button == 0 && mouseButton;
		public static bool GetMouseButtonDown( int button ) => button == 0 && mouseButtonDown;
	}

	public static class Screen {
		public static int width = 1080;
		public static int height = 1920;
	}

	public enum TextAnchor { UpperLeft }

	public class GUIStyleState {
		public Color textColor;
	}

	public class GUIStyle {
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	/// <summary> Draws nothing; keeps the text of the last label. </summary>
	public static class GUI {
		public static string lastLabel;

		public static void Label( Rect position, string text, GUIStyle style ) => lastLabel = text;
	}

	public static class LayerMask {
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player", "Obstacle", "HoleObstacles", "HolePlayer" };

		public static int NameToLayer( string layerName ) => layerName == "" ? -1 : Array.IndexOf( layers, layerName );
	}

	/// <summary> The Android device the game runs on: answers SDK_INT with the API level set here. </summary>
	public class AndroidJavaClass : IDisposable {
		public static int sdkInt = 30;

		public AndroidJavaClass( string className ) { }

		public T GetStatic<T>( string fieldName ) => fieldName == "SDK_INT" ? ( T )( object )sdkInt : default;

		public void Dispose() { }
	}
}
