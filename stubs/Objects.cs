// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform. Engine.cs runs them frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;
		string objectName;

		public virtual string name { get => objectName; set => objectName = value; }

		/// <summary> As in Unity, a destroyed object compares equal to null. </summary>
		public static bool operator ==( Object a, Object b ) {
			bool aNull = ( object )a == null || a.destroyed, bNull = ( object )b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals( a, b );
		}

		public static bool operator !=( Object a, Object b ) => !( a == b );
		public override bool Equals( object other ) => other is Object o ? this == o : other == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Both overloads cast the original to GameObject, so passing a component throws
		/// InvalidCastException here, while Unity also accepts a component and returns the matching
		/// component of the copy.
		/// </summary>
		public static T Instantiate<T>( T original, Transform parent ) where T : Object =>
			( T )( Object )Engine.Clone( ( GameObject )( Object )original, parent, null, null );

		public static T Instantiate<T>( T original, Vector3 position, Quaternion rotation, Transform parent ) where T : Object =>
			( T )( Object )Engine.Clone( ( GameObject )( Object )original, parent, position, rotation );

		/// <summary> Takes effect at the end of the frame. </summary>
		public static void Destroy( Object obj ) => Engine.Destroy( obj );

		/// <summary>
		/// The target is cast to GameObject, so passing a component throws here, while Unity keeps
		/// that component's game object.
		/// </summary>
		public static void DontDestroyOnLoad( Object target ) => Engine.Keep( ( GameObject )target );

		public static T[] FindObjectsOfType<T>() where T : Component =>
			Engine.Scene().SelectMany( go => go.components ).OfType<T>().Where( c => !c.destroyed ).ToArray();

		public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		internal bool active = true;
		internal readonly List<Component> components = new List<Component>();

		public Transform transform { get; }

		public GameObject( string name = "GameObject" ) : this( name, true ) { }

		internal GameObject( string name, bool inScene ) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add( transform );
			if( inScene ) Engine.roots.Add( transform );
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;

		/// <summary> The first active object of the scene with that name; null when there is none. </summary>
		public static GameObject Find( string name ) => Engine.Scene().Find( go => go.name == name );

		internal bool activeInHierarchy => active && !destroyed && ( transform.parent == null || transform.parent.gameObject.activeInHierarchy );

		public void SetActive( bool value ) => active = value;
		public bool CompareTag( string other ) => tag == other;

		/// <summary>
		/// Only adds the component and leaves awoken false, while Unity calls Awake inside
		/// AddComponent itself.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add( component );
			return component;
		}

		public T GetComponent<T>() {
			foreach( Component c in components ) {
				if( !c.destroyed && c is T found ) return found;
			}
			return default;
		}

		public Component[] GetComponents( Type type ) => components.Where( c => !c.destroyed && type.IsInstanceOfType( c ) ).ToArray();

		public T GetComponentInParent<T>() {
			for( Transform t = transform; t != null; t = t.parent ) {
				T found = t.gameObject.GetComponent<T>();
				if( found != null ) return found;
			}
			return default;
		}

		/// <summary> Calls the named method, private or public, on every script of this object. </summary>
		public void SendMessage( string methodName, object value ) {
			foreach( MonoBehaviour script in components.OfType<MonoBehaviour>().ToList() ) {
				Engine.Call( script, methodName, value );
			}
		}
	}

	public class Component : Object {
		internal bool awoken, started;

		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component[] GetComponents( Type type ) => gameObject.GetComponents( type );
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine( IEnumerator routine ) => Engine.StartRoutine( this, routine, null );

		public void StartCoroutine( string methodName, object value = null ) =>
			Engine.StartRoutine( this, ( IEnumerator )Engine.Call( this, methodName, value ), methodName );

		public void StopCoroutine( string methodName ) => Engine.routines.RemoveAll( r => r.owner == this && r.name == methodName );
	}

	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		/// <summary> Setting it keeps the local position, rotation and scale. </summary>
		public Transform parent {
			get => parentTransform;
			// Unity's parent setter keeps the world position instead, so reparenting here can move
			// the object in the world.
			set {
				siblings.Remove( this );
				parentTransform = value;
				siblings.Add( this );
			}
		}

		internal List<Transform> siblings => parentTransform == null ? Engine.roots : parentTransform.children;

		public Vector3 position {
			get => parent == null ? localPosition : parent.TransformPoint( localPosition );
			set => localPosition = parent == null ? value : parent.InverseTransformPoint( value );
		}

		public Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse( parent.rotation ) * value;
		}

		public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale( parent.lossyScale, localScale );

		public Vector3 TransformPoint( float x, float y, float z ) => TransformPoint( new Vector3( x, y, z ) );

		public Vector3 TransformPoint( Vector3 point ) {
			Vector3 local = localRotation * Vector3.Scale( localScale, point ) + localPosition;
			return parent == null ? local : parent.TransformPoint( local );
		}

		Vector3 InverseTransformPoint( Vector3 point ) {
			if( parent != null ) point = parent.InverseTransformPoint( point );
			point = Quaternion.Inverse( localRotation ) * ( point - localPosition );
			return new Vector3( point.x / localScale.x, point.y / localScale.y, point.z / localScale.z );
		}

		public int childCount => children.Count;
		public Transform GetChild( int index ) => children[index];
		public int GetSiblingIndex() => siblings.IndexOf( this );

		public void SetSiblingIndex( int index ) {
			siblings.Remove( this );
			siblings.Insert( Math.Min( index, siblings.Count ), this );
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}
}
