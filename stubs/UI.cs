// Stand-in for UnityEngine.UI and UnityEngine.SceneManagement: UI widgets as plain state, and
// scene loading through the builders that the start registers for each scene name.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {

	public class Selectable : MonoBehaviour {
		public bool interactable = true;
	}

	public class Button : Selectable { }

	public class InputField : Selectable {
		public string text = "";
	}

	public class Graphic : MonoBehaviour {
		public Color color = Color.white;
	}

	public class Image : Graphic {
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Text : Graphic {
		public string text = "";
	}
}

namespace UnityEngine.SceneManagement {

	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static string activeScene;

		/// <summary> What Unity reads from a scene file: the code that builds the scene of that name. </summary>
		public static void Register( string name, Action builder ) => builders[name] = builder;

		/// <summary> Destroys every root not kept by DontDestroyOnLoad and builds the scene, at the end of the frame. </summary>
		public static void LoadScene( string name ) => Engine.RequestLoad( name );

		public static Scene GetActiveScene() => new Scene { name = activeScene };

		internal static void Build( string name ) {
			activeScene = name;
			builders[name]();
		}
	}
}
