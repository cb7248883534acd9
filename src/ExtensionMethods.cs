/*
 * Extension helpers for integer powers, tolerant float range checks, string parsing into int,
 * float and Color, partial Transform position and scale edits, GameObject and Component size and
 * component toggling, and an Image fill animation. The parsers take an optional crashInfo text
 * that is added to the ArgumentException message on failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.UI;

public static class ExtensionMethods {

	//////////// Math ////////////

	public static int ToPowerOf( this int input, int power ) {

		// The result starts at 1, so a power of zero or a negative power returns 1; 3.ToPowerOf(4)
		// multiplies four times to give 81.
		int result = 1;

		for( int i = 0; i < power; i++ ) {
			result = result * input;
		}

		return result;

	}

	////////// Numbers ////////////

	public static bool IsBetween( this float value, float min, float max ) {

		// Both ends are inclusive within Mathf.Approximately's tolerance, so
		// 1.0000001f.IsBetween(0f, 1f) is true.
		return ( value > min || Mathf.Approximately( value, min ) ) &&
				 ( value < max || Mathf.Approximately( value, max ) );

	}

	////////// Strings ////////////

	/// <summary> Splits and trims given string </summary>
	public static string[] TrimSplit( this string s, char separator ) {

		// The outer Trim removes whitespace at the ends before splitting, and each piece is then
		// trimmed; " a, b ,c" with ',' gives "a","b","c", while "a,,b" keeps an empty middle
		// entry.
		string[] data = s.Trim().Split( separator );

		for( int i = 0; i < data.Length; i++ ) {
			data[i] = data[i].Trim();
		}

		return data;

	}

	/// <summary>
	/// Converts first letter to uppercase.
	/// </summary>
	public static string UppercaseFirstLetter( this string s ) {

		// An empty string is returned unchanged; only the first char is changed, so "hello world"
		// becomes "Hello world".
		if( s.Length > 0 ) {
			char[] a = s.ToCharArray();
			a[0] = char.ToUpper( a[0] );
			return new string( a );
		}

		return s;

	}

	/// <summary>
	/// Tries to make a conversion, throws exception otherwise.
	/// </summary>
	public static int ToInt( this char c, string crashInfo = "no additional info" ) {

		// char.GetNumericValue returns -1 for a char with no numeric value, which is the failure
		// signal checked below; '7' gives 7.
		int result = ( int )char.GetNumericValue( c );

		if( result == -1 ) {
			throw new ArgumentException( "Invalid conversion: char ('" + c + "') to int (" + crashInfo + ")" );
		}

		return result;

	}

	/// <summary>
	/// Tries to make a conversion, throws exception otherwise.
	/// </summary>
	public static int ToInt( this string s, string crashInfo = "no additional info" ) {

		// Unlike int.TryParse, an empty string yields 0 here instead of failing.
		if( s.Length < 1 ) {
			return 0;
		}

		int result;

		if( !int.TryParse( s, out result ) ) {
			throw new ArgumentException( "Invalid conversion: string (\"" + s + "\") to int (" + crashInfo + ")" );
		}

		return result;

	}

	/// <summary>
	/// Tries to make a conversion, throws exception otherwise.
	/// </summary>
	public static float ToFloat( this string s, string crashInfo = "no additional info" ) {

		if( s.Length < 1 ) {
			return 0;
		}

		float result;

		if( !float.TryParse( s, out result ) ) {
			throw new ArgumentException( "Invalid conversion: string (\"" + s + "\") to int (" + crashInfo + ")" );
		}

		return result;

	}

	public static Color ToColor( this string s ) {

		// TryParseHtmlString writes the out value, so the white default is overwritten. "FF0000"
		// fails on the first try and succeeds on the second with "#" prefixed, giving red.
		Color c = Color.white;

		if( ColorUtility.TryParseHtmlString( s, out c ) ) {
			return c;
		} else if( ColorUtility.TryParseHtmlString( "#" + s, out c ) ) {
			return c;
		} else {
			throw new ArgumentException( "Invalid conversion: string (\"" + s + "\") to color" );
		}

	}

	////////// Color ////////////

	public static Color WithAlpha( this Color color, float alpha ) {

		// Only alpha is replaced; red, green and blue are carried over.
		return new Color( color.r, color.g, color.b, alpha );

	}

	////////// Transforms ////////////

	public static void SetLocalScaleX( this Transform transform, float x ) {
		// localScale returns a Vector3 copy, so the component must be changed on a local copy and
		// assigned back; setting localScale.x directly does not compile.
		Vector3 result = transform.localScale;
		result.x = x;
		transform.localScale = result;
	}

	public static void SetLocalScaleY( this Transform transform, float y ) {
		Vector3 result = transform.localScale;
		result.y = y;
		transform.localScale = result;
	}

	public static void SetLocalScaleZ( this Transform transform, float z ) {
		Vector3 result = transform.localScale;
		result.z = z;
		transform.localScale = result;
	}

	/// <summary>
	/// These setters work in world space through position; the SetLocalPosition versions below work
	/// relative to the parent.
	/// </summary>
	public static void SetPositionX( this Transform transform, float x ) {
		Vector3 result = transform.position;
		result.x = x;
		transform.position = result;
	}

	public static void SetPositionY( this Transform transform, float y ) {
		Vector3 result = transform.position;
		result.y = y;
		transform.position = result;
	}

	public static void SetPositionZ( this Transform transform, float z ) {
		Vector3 result = transform.position;
		result.z = z;
		transform.position = result;
	}

	public static void SetLocalPositionX( this Transform transform, float x ) {
		Vector3 result = transform.localPosition;
		result.x = x;
		transform.localPosition = result;
	}

	public static void SetLocalPositionY( this Transform transform, float y ) {
		Vector3 result = transform.localPosition;
		result.y = y;
		transform.localPosition = result;
	}

	public static void SetLocalPositionZ( this Transform transform, float z ) {
		Vector3 result = transform.localPosition;
		result.z = z;
		transform.localPosition = result;
	}

	public static void AddPositionX( this Transform transform, float x ) {
		// The offset is added in world space, so AddPositionX(1) moves one unit along the world X
		// axis whatever the parent's rotation.
		Vector3 result = transform.position;
		result.x += x;
		transform.position = result;
	}

	public static void AddPositionY( this Transform transform, float y ) {
		Vector3 result = transform.position;
		result.y += y;
		transform.position = result;
	}

	public static void AddPositionZ( this Transform transform, float z ) {
		Vector3 result = transform.position;
		result.z += z;
		transform.position = result;
	}

	////////// GameObject ////////////

	public static Vector3 Size( this GameObject go ) {
		// The first match wins, in the order SpriteRenderer, MeshRenderer, Collider, Collider2D,
		// and the result is the world-space bounds size. With none of them, the unit diagonal is
		// mapped through the transform, so a scale of (2,3,1) without rotation returns (2,3,1);
		// rotation or negative scale can give negative components.
		if( go.HasComponent<SpriteRenderer>() ) {
			return go.GetComponent<SpriteRenderer>().bounds.size;
		} else if( go.HasComponent<MeshRenderer>() ) {
			return go.GetComponent<MeshRenderer>().bounds.size;
		} else if( go.HasComponent<Collider>() ) {
			return go.GetComponent<Collider>().bounds.size;
		} else if( go.HasComponent<Collider2D>() ) {
			return go.GetComponent<Collider2D>().bounds.size;
		}

		Vector3 orig = go.transform.TransformPoint( 0, 0, 0 );
		Vector3 diag = go.transform.TransformPoint( 1, 1, 1 );
		diag -= orig;
		return diag;
	}

	////////// Component ////////////

	public static Vector3 Size( this Component component ) {
		// The same lookup as the GameObject version, run on the GameObject that owns this
		// component.
		if( component.HasComponent<SpriteRenderer>() ) {
			return component.GetComponent<SpriteRenderer>().bounds.size;
		} else if( component.HasComponent<MeshRenderer>() ) {
			return component.GetComponent<MeshRenderer>().bounds.size;
		} else if( component.HasComponent<Collider>() ) {
			return component.GetComponent<Collider>().bounds.size;
		} else if( component.HasComponent<Collider2D>() ) {
			return component.GetComponent<Collider2D>().bounds.size;
		}

		Vector3 orig = component.transform.TransformPoint( 0, 0, 0 );
		Vector3 diag = component.transform.TransformPoint( 1, 1, 1 );
		diag -= orig;
		return diag;
	}


	public static void SetLayer( this GameObject go, string layer ) {
		go.layer = LayerMask.NameToLayer( layer );
	}

	public static void EnableComponents<T>( this GameObject go ) where T : Component {
		// GetComponents(typeof(T)) also returns components derived from T, and each of them is
		// switched.
		Component[] comps = go.GetComponents( typeof( T ) );
		for( int i = 0; i < comps.Length; i++ ) {
			// This requires T's components to derive from Behaviour; for any other component the
			// cast yields null and setting enabled throws.
			( comps[i] as Behaviour ).enabled = true;
		}
	}

	public static void EnableComponents<T>( this Component comp ) where T : Component {
		Component[] comps = comp.GetComponents( typeof( T ) );
		for( int i = 0; i < comps.Length; i++ ) {
			( comps[i] as Behaviour ).enabled = true;
		}
	}

	public static void DisableComponents<T>( this GameObject go ) where T : Component {
		Component[] comps = go.GetComponents( typeof( T ) );
		for( int i = 0; i < comps.Length; i++ ) {
			( comps[i] as Behaviour ).enabled = false;
		}
	}

	public static void DisableComponents<T>( this Component comp ) where T : Component {
		Component[] comps = comp.GetComponents( typeof( T ) );
		for( int i = 0; i < comps.Length; i++ ) {
			( comps[i] as Behaviour ).enabled = false;
		}
	}

	public static bool HasComponent<T>( this GameObject gameObject ) where T : Component {
		return gameObject.GetComponent<T>() != null;
	}

	public static bool HasComponent<T>( this Component component ) where T : Component {
		return component.GetComponent<T>() != null;
	}

	public static IEnumerator fillRateCoroutine( this Image image, float initialFill, float finalFill, float time  ) {

		// Rejecting a time below Epsilon also keeps the division on the fill line away from zero.
		if( time < Mathf.Epsilon ) {
			throw new ArgumentException( "Invalid time value: " + time );
		}

		initialFill = Mathf.Clamp( initialFill, 0f, 1f );
		finalFill = Mathf.Clamp( finalFill, 0f, 1f );

		float timeDifference = 0f;
		float fillDifference = finalFill - initialFill;

		// Time.deltaTime is scaled, so the duration is scaled too. With timeScale 0.5 and time 2
		// the loop ends after 1 scaled second, which is 2 real seconds. With timeScale 0 the loop
		// never runs and the fill is not touched.
		time *= Time.timeScale;

		while( timeDifference < time ) {
			timeDifference += Time.deltaTime;
			// The clamp makes the last step land exactly on finalFill; from 0.2 to 0.8, halfway
			// through gives 0.5.
			image.fillAmount = initialFill + fillDifference * Mathf.Clamp( timeDifference / time, 0f, 1f );
			yield return new WaitForEndOfFrame();
		}

	}

}
