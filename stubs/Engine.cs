// Stand-in for the Unity player loop: one call runs a frame (Awake, Start, a FixedUpdate and a plain
// velocity step for non-kinematic rigidbodies for each fixed time step due, Update, coroutines,
// OnGUI, end of frame, then the destroys and the scene load asked for during the frame). Also
// Instantiate's copy and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine {

	public static class Engine {
		internal class Routine {
			public MonoBehaviour owner;
			public string name;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object waitFor;
			public int frame;
			public float until;
		}

		internal static readonly List<Transform> roots = new List<Transform>();
		internal static readonly List<Routine> routines = new List<Routine>();
		static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
		static readonly List<Object> toDestroy = new List<Object>();
		static string sceneToLoad;
		static bool inFrame;
		static int frameCount;
		static float physicsTime;

		/// <summary> Runs one frame that lasts the given time in seconds. </summary>
		public static void Step( float frameTime ) {
			inFrame = true;
			frameCount++;
			Time.unscaledDeltaTime = frameTime;
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			AwakePending( Scene() );
			foreach( MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>() ) {
				if( !script.started && script.enabled ) {
					script.started = true;
					if( Call( script, "Start", null ) is IEnumerator routine ) StartRoutine( script, routine, null );
				}
			}
			for( physicsTime += Time.deltaTime; physicsTime >= Time.fixedDeltaTime; physicsTime -= Time.fixedDeltaTime ) {
				Broadcast( "FixedUpdate" );
				foreach( Rigidbody body in Object.FindObjectsOfType<Rigidbody>() ) {
					// Only velocity moves a body here: no gravity, drag or collisions, and no
					// collision or trigger messages are sent, unlike Unity's physics step.
					if( !body.isKinematic ) body.position += body.velocity * Time.fixedDeltaTime;
				}
			}
			// No LateUpdate is broadcast, unlike Unity, which calls it after Update each frame.
			Broadcast( "Update" );
			Resume( false );
			Broadcast( "OnGUI" );
			Resume( true );
			Input.mouseButtonDown = false;
			inFrame = false;
			foreach( Object obj in toDestroy.ToList() ) DestroyNow( obj );
			toDestroy.Clear();
			if( sceneToLoad != null ) LoadNow();
		}

		/// <summary> Clears every object, scene, stored value and stand-in record, as a fresh launch. </summary>
		public static void Reset() {
			foreach( Transform root in roots.ToList() ) DestroyNow( root.gameObject );
			kept.Clear();
			routines.Clear();
			toDestroy.Clear();
			sceneToLoad = null;
			Time.time = physicsTime = 0;
			Time.timeScale = 1;
			PlayerPrefs.values.Clear();
			Physics.ignored.Clear();
			Input.mouseButton = Input.mouseButtonDown = false;
			QualitySettings.level = 0;
			AndroidJavaClass.sdkInt = 30;
			com.adjust.sdk.Adjust.trackedTokens.Clear();
			MoreMountains.NiceVibrations.MMVibrationManager.played.Clear();
			Facebook.Unity.FB.Reset();
			AdNetwork.shown.Clear();
		}

		/// <summary> Takes a built object out of the scene so that it serves as a prefab. </summary>
		public static GameObject MakePrefab( GameObject go ) {
			roots.Remove( go.transform );
			return go;
		}

		internal static void RequestLoad( string name ) {
			sceneToLoad = name;
			// Outside a frame the scene is rebuilt at once, whereas Unity's LoadScene finishes
			// only in the next frame.
			if( !inFrame ) LoadNow();
		}

		static void LoadNow() {
			string name = sceneToLoad;
			sceneToLoad = null;
			foreach( Transform root in roots.ToList() ) {
				if( !kept.Contains( root.gameObject ) ) DestroyNow( root.gameObject );
			}
			SceneManager.Build( name );
			AwakePending( Scene() );
		}

		internal static void Keep( GameObject go ) => kept.Add( go );

		internal static void Destroy( Object obj ) {
			if( obj != null ) toDestroy.Add( obj );
		}

		/// <summary>
		/// Neither OnDisable nor OnDestroy is called on destroyed scripts here, unlike Unity.
		/// </summary>
		static void DestroyNow( Object obj ) {
			if( obj is GameObject go ) {
				go.transform.siblings.Remove( go.transform );
				foreach( GameObject part in Tree( go ) ) {
					part.destroyed = true;
					part.components.ForEach( c => c.destroyed = true );
				}
			} else if( obj is Component component ) {
				component.destroyed = true;
				component.gameObject.components.Remove( component );
			}
		}

		static IEnumerable<GameObject> Tree( GameObject go ) =>
			new[] { go }.Concat( go.transform.children.ToList().SelectMany( child => Tree( child.gameObject ) ) );

		/// <summary> The active objects of the scene, prefabs left out. </summary>
		internal static List<GameObject> Scene() {
			var found = new List<GameObject>();
			void Walk( Transform t ) {
				if( !t.gameObject.active || t.gameObject.destroyed ) return;
				found.Add( t.gameObject );
				t.children.ToList().ForEach( Walk );
			}
			roots.ToList().ForEach( Walk );
			return found;
		}

		static void Broadcast( string method ) {
			foreach( MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>() ) {
				if( script.enabled && !script.destroyed && script.gameObject.activeInHierarchy ) Call( script, method, null );
			}
		}

		/// <summary>
		/// Only Awake is called; Unity follows it with OnEnable for enabled scripts on active
		/// objects.
		/// </summary>
		static void AwakePending( IEnumerable<GameObject> objects ) {
			foreach( MonoBehaviour script in objects.SelectMany( go => go.components ).OfType<MonoBehaviour>().ToList() ) {
				if( script.awoken ) continue;
				script.awoken = true;
				Call( script, "Awake", null );
			}
		}

		/// <summary> Calls a method of a script by name, private ones included; null when it has none. </summary>
		internal static object Call( MonoBehaviour script, string method, object value ) {
			MethodInfo info = null;
			for( Type t = script.GetType(); info == null && t != typeof( MonoBehaviour ); t = t.BaseType ) {
				info = t.GetMethod( method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly );
			}
			if( info == null ) return null;
			try {
				return info.Invoke( script, info.GetParameters().Length == 0 ? null : new[] { value } );
			} catch( TargetInvocationException e ) {
				ExceptionDispatchInfo.Capture( e.InnerException ).Throw();
				throw;
			}
		}

		internal static void StartRoutine( MonoBehaviour owner, IEnumerator body, string name ) {
			var routine = new Routine { owner = owner, name = name };
			routine.stack.Push( body );
			if( Advance( routine ) ) routines.Add( routine );
		}

		/// <summary> Runs a coroutine to its next wait; false once it has ended. </summary>
		static bool Advance( Routine routine ) {
			while( routine.stack.Count > 0 ) {
				IEnumerator top = routine.stack.Peek();
				if( !top.MoveNext() ) {
					routine.stack.Pop();
					continue;
				}
				if( top.Current is IEnumerator nested ) {
					routine.stack.Push( nested );
					continue;
				}
				routine.waitFor = top.Current;
				routine.frame = frameCount;
				if( top.Current is WaitForSeconds wait ) routine.until = Time.time + wait.seconds;
				return true;
			}
			return false;
		}

		static void Resume( bool endOfFrame ) {
			foreach( Routine routine in routines.ToList() ) {
				if( !routines.Contains( routine ) ) continue;
				if( routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy ) {
					routines.Remove( routine );
					continue;
				}
				if( ( routine.waitFor is WaitForEndOfFrame ) != endOfFrame ) continue;
				bool ready = routine.waitFor switch {
					WaitForEndOfFrame _ => true,
					WaitForSeconds _ => Time.time >= routine.until,
					WaitUntil until => routine.frame < frameCount && until.predicate(),
					WWW www => www.isDone,
					_ => routine.frame < frameCount
				};
				if( ready && !Advance( routine ) ) routines.Remove( routine );
			}
		}

		/// <summary> Copies a tree of objects and points the copies' references inside it at the copies. </summary>
		internal static GameObject Clone( GameObject original, Transform parent, Vector3? position, Quaternion? rotation ) {
			var copies = new Dictionary<Object, Object>();
			GameObject copy = Copy( original, copies );
			foreach( Component component in copies.Values.OfType<Component>().Where( c => !( c is Transform ) ) ) {
				foreach( FieldInfo field in CopiedFields( component.GetType() ) ) {
					field.SetValue( component, Remap( field.GetValue( component ), copies ) );
				}
			}
			copy.transform.parent = parent;
			if( position.HasValue ) copy.transform.position = position.Value;
			if( rotation.HasValue ) copy.transform.rotation = rotation.Value;
			List<GameObject> scene = Scene();
			AwakePending( Tree( copy ).Where( scene.Contains ) );
			return copy;
		}

		static GameObject Copy( GameObject original, Dictionary<Object, Object> copies ) {
			var copy = new GameObject( original.name, false ) { tag = original.tag, layer = original.layer, active = original.active };
			copies[original] = copy;
			copies[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach( Component component in original.components.Skip( 1 ) ) {
				var made = ( Component )Activator.CreateInstance( component.GetType(), true );
				made.gameObject = copy;
				foreach( FieldInfo field in CopiedFields( component.GetType() ) ) field.SetValue( made, field.GetValue( component ) );
				copy.components.Add( made );
				copies[component] = made;
			}
			foreach( Transform child in original.transform.children ) Copy( child.gameObject, copies ).transform.parent = copy.transform;
			return copy;
		}

		/// <summary> Fields that Unity would serialize: all of the engine's own, and the public ones of scripts. </summary>
		static IEnumerable<FieldInfo> CopiedFields( Type type ) {
			for( Type t = type; t != typeof( Component ); t = t.BaseType ) {
				foreach( FieldInfo field in t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) ) {
					// A script's private field marked SerializeField is not copied here, though
					// Unity's Instantiate copies it.
					if( t.Assembly == typeof( Engine ).Assembly || field.IsPublic ) yield return field;
				}
			}
		}

		static object Remap( object value, Dictionary<Object, Object> copies ) {
			if( value is Object obj ) return copies.TryGetValue( obj, out Object copy ) ? copy : obj;
			if( value is Array array && typeof( Object ).IsAssignableFrom( array.GetType().GetElementType() ) ) {
				var mapped = ( Array )array.Clone();
				for( int i = 0; i < mapped.Length; i++ ) mapped.SetValue( Remap( array.GetValue( i ), copies ), i );
				return mapped;
			}
			if( value is IList list && value.GetType().IsGenericType && typeof( Object ).IsAssignableFrom( value.GetType().GetGenericArguments()[0] ) ) {
				var mapped = ( IList )Activator.CreateInstance( value.GetType() );
				foreach( object item in list ) mapped.Add( Remap( item, copies ) );
				return mapped;
			}
			// Arrays and lists whose elements are not engine objects come back as the same
			// instance, so the copy shares them with the original, while Unity gives the copy its
			// own.
			return value;
		}
	}
}
