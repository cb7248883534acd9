// Stand-in for UnityEngine's value types and maths helpers (Vector2, Vector3, Quaternion, Color,
// Rect, Bounds, Mathf, Random, ColorUtility): only the members the game and its start use.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;

		public Vector3( float x, float y, float z ) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3( 0, 0, 0 );
		public static Vector3 one => new Vector3( 1, 1, 1 );
		public static Vector3 up => new Vector3( 0, 1, 0 );
		public static Vector3 right => new Vector3( 1, 0, 0 );
		public static Vector3 back => new Vector3( 0, 0, -1 );

		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => ( float )Math.Sqrt( sqrMagnitude );

		public static Vector3 operator +( Vector3 a, Vector3 b ) => new Vector3( a.x + b.x, a.y + b.y, a.z + b.z );
		public static Vector3 operator -( Vector3 a, Vector3 b ) => new Vector3( a.x - b.x, a.y - b.y, a.z - b.z );
		public static Vector3 operator -( Vector3 a ) => new Vector3( -a.x, -a.y, -a.z );
		public static Vector3 operator *( Vector3 a, float f ) => new Vector3( a.x * f, a.y * f, a.z * f );
		public static Vector3 operator *( float f, Vector3 a ) => a * f;
		public static Vector3 operator /( Vector3 a, float f ) => new Vector3( a.x / f, a.y / f, a.z / f );

		public static Vector3 Scale( Vector3 a, Vector3 b ) => new Vector3( a.x * b.x, a.y * b.y, a.z * b.z );
		public static Vector3 Lerp( Vector3 a, Vector3 b, float t ) => a + ( b - a ) * Mathf.Clamp( t, 0f, 1f );
		public static Vector3 ClampMagnitude( Vector3 v, float max ) => v.sqrMagnitude > max * max ? v / v.magnitude * max : v;

		public override string ToString() => string.Format( CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z );
	}

	public struct Vector2 {
		public float x, y;

		public Vector2( float x, float y ) { this.x = x; this.y = y; }

		public static Vector2 zero => new Vector2( 0, 0 );

		public static implicit operator Vector3( Vector2 v ) => new Vector3( v.x, v.y, 0 );
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion( float x, float y, float z, float w ) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion( 0, 0, 0, 1 );

		static Quaternion Axis( float degrees, float ax, float ay, float az ) {
			float half = degrees * Mathf.Deg2Rad / 2, s = Mathf.Sin( half );
			return new Quaternion( ax * s, ay * s, az * s, Mathf.Cos( half ) );
		}

		/// <summary> Rotates around z, then x, then y, in degrees. </summary>
		public static Quaternion Euler( float x, float y, float z ) => Axis( y, 0, 1, 0 ) * Axis( x, 1, 0, 0 ) * Axis( z, 0, 0, 1 );

		public static Quaternion Inverse( Quaternion q ) => new Quaternion( -q.x, -q.y, -q.z, q.w );

		public static Quaternion operator *( Quaternion a, Quaternion b ) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z );

		public static Vector3 operator *( Quaternion q, Vector3 v ) {
			Vector3 u = new Vector3( q.x, q.y, q.z );
			Vector3 cross = new Vector3( u.y * v.z - u.z * v.y, u.z * v.x - u.x * v.z, u.x * v.y - u.y * v.x );
			float dot = u.x * v.x + u.y * v.y + u.z * v.z;
			return u * ( 2 * dot ) + v * ( q.w * q.w - u.sqrMagnitude ) + cross * ( 2 * q.w );
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color( float r, float g, float b, float a = 1 ) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white => new Color( 1, 1, 1 );
		public static Color red => new Color( 1, 0, 0 );

		public override string ToString() => string.Format( CultureInfo.InvariantCulture, "RGBA({0:0.000}, {1:0.000}, {2:0.000}, {3:0.000})", r, g, b, a );
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect( float x, float y, float width, float height ) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Bounds {
		public Vector3 size;

		internal Bounds( Vector3 size ) { this.size = size; }
	}

	public static class Mathf {
		public const float Deg2Rad = ( float )( Math.PI / 180 );
		public static readonly float Epsilon = float.Epsilon;

		public static float Sin( float f ) => ( float )Math.Sin( f );
		public static float Cos( float f ) => ( float )Math.Cos( f );
		public static float Clamp( float value, float min, float max ) => value < min ? min : value > max ? max : value;

		public static bool Approximately( float a, float b ) =>
			Math.Abs( b - a ) < Math.Max( 1E-06f * Math.Max( Math.Abs( a ), Math.Abs( b ) ), Epsilon * 8 );
	}

	public static class Random {
		static readonly System.Random random = new System.Random();

		/// <summary> A whole number from min up to, but not including, max. </summary>
		public static int Range( int min, int max ) => random.Next( min, max );
	}

	public static class ColorUtility {
		/// <summary>
		/// Only these ten names are known here, so any other name, such as purple or navy, gives
		/// false; Unity's TryParseHtmlString accepts a longer list of colour names.
		/// </summary>
		static readonly Dictionary<string, string> names = new Dictionary<string, string> {
			{ "red", "FF0000" }, { "green", "008000" }, { "blue", "0000FF" }, { "white", "FFFFFF" },
			{ "black", "000000" }, { "yellow", "FFFF00" }, { "cyan", "00FFFF" }, { "magenta", "FF00FF" },
			{ "grey", "808080" }, { "orange", "FFA500" }
		};

		/// <summary> Reads "#RGB", "#RGBA", "#RRGGBB", "#RRGGBBAA" or a colour name. </summary>
		public static bool TryParseHtmlString( string html, out Color color ) {
			color = new Color( 0, 0, 0, 1 );
			string hex;
			if( html.StartsWith( "#" ) ) {
				hex = html.Substring( 1 );
			} else if( !names.TryGetValue( html.ToLowerInvariant(), out hex ) ) {
				return false;
			}
			if( hex.Length == 3 || hex.Length == 4 ) {
				string wide = "";
				foreach( char c in hex ) wide += new string( c, 2 );
				hex = wide;
			}
			if( ( hex.Length != 6 && hex.Length != 8 ) || !uint.TryParse( hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint value ) ) {
				return false;
			}
			if( hex.Length == 6 ) value = value << 8 | 0xFF;
			color = new Color( ( value >> 24 ) / 255f, ( value >> 16 & 0xFF ) / 255f, ( value >> 8 & 0xFF ) / 255f, ( value & 0xFF ) / 255f );
			return true;
		}
	}
}
