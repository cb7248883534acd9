// Stand-in for UnityEngine's built-in components and assets (physics bodies and colliders,
// renderers, materials, particles, audio), kept as plain state: no physics engine, no renderer.
using System.Collections.Generic;

namespace UnityEngine {

	public enum ForceMode { VelocityChange }

	/// <summary> Engine.Step moves it by its velocity unless it is kinematic. </summary>
	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public float drag;
		public float angularDrag;
		public float mass = 1;

		public Vector3 position { get => transform.position; set => transform.position = value; }

		public void MovePosition( Vector3 target ) => transform.position = target;
		public void AddForce( Vector3 force, ForceMode mode ) => velocity += force;
	}

	public class PhysicMaterial : Object { }

	public class Collider : Component {
		public PhysicMaterial material;

		public Bounds bounds => new Bounds( transform.lossyScale );
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
	}

	public class Collider2D : Behaviour {
		public Bounds bounds => new Bounds( transform.lossyScale );
	}

	/// <summary> What a caller playing the physics engine hands to OnCollisionEnter. </summary>
	public class Collision {
		public GameObject gameObject;
		public Vector3 relativeVelocity;
	}

	public static class Physics {
		internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

		public static void IgnoreCollision( Collider a, Collider b, bool ignore = true ) {
			if( ignore ) {
				ignored.Add( ( a, b ) );
			} else {
				ignored.Remove( ( a, b ) );
				ignored.Remove( ( b, a ) );
			}
		}

		public static bool GetIgnoreCollision( Collider a, Collider b ) => ignored.Contains( ( a, b ) ) || ignored.Contains( ( b, a ) );
	}

	public class Renderer : Component {
		public Material material;

		public Bounds bounds => new Bounds( transform.lossyScale );
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer {
		public Color color = Color.white;
	}

	public class Material : Object {
		public Color color = Color.white;
		public Texture mainTexture;

		public void SetColor( string property, Color value ) {
			if( property == "_Color" ) color = value;
		}
	}

	public class Texture : Object { }

	public class Sprite : Object { }

	public class TextAsset : Object {
		public string text;
	}

	public class ParticleSystem : Component {
		Color startColor = Color.white;

		public MainModule main => new MainModule { system = this };

		public struct MainModule {
			internal ParticleSystem system;

			public Color startColor { get => system.startColor; set => system.startColor = value; }
		}
	}

	public class AudioClip : Object { }

	/// <summary> Plays nothing; remembers the last clip it was asked to play. </summary>
	public class AudioSource : Behaviour {
		public AudioClip lastPlayed;

		public void PlayOneShot( AudioClip clip ) => lastPlayed = clip;
	}
}
