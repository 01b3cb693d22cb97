// Stand-in for Unity's math types (Vector2, Vector3, Color, Rect, Ray, Mathf, Random): written for this
// project from what its scripts call, not Unity's code.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2( float x, float y )
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2( 0, 0 );

        public static Vector2 one => new Vector2( 1, 1 );

        public float magnitude => MathF.Sqrt( x * x + y * y );

        public static Vector2 operator +( Vector2 a, Vector2 b ) => new Vector2( a.x + b.x, a.y + b.y );

        public static Vector2 operator -( Vector2 a, Vector2 b ) => new Vector2( a.x - b.x, a.y - b.y );

        public static Vector2 operator *( Vector2 a, float d ) => new Vector2( a.x * d, a.y * d );

        public static implicit operator Vector2( Vector3 v ) => new Vector2( v.x, v.y );

        public static implicit operator Vector3( Vector2 v ) => new Vector3( v.x, v.y, 0 );

        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3( float x, float y, float z )
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3( float x, float y ) : this( x, y, 0 ) { }

        public static Vector3 zero => new Vector3( 0, 0, 0 );

        public static Vector3 one => new Vector3( 1, 1, 1 );

        public float magnitude => MathF.Sqrt( x * x + y * y + z * z );

        public static float Magnitude( Vector3 v ) => v.magnitude;

        public void Normalize()
        {
            float m = magnitude;
            this = m > 1e-5f ? this * ( 1.0f / m ) : zero;
        }

        public static Vector3 operator +( Vector3 a, Vector3 b ) => new Vector3( a.x + b.x, a.y + b.y, a.z + b.z );

        public static Vector3 operator -( Vector3 a, Vector3 b ) => new Vector3( a.x - b.x, a.y - b.y, a.z - b.z );

        public static Vector3 operator *( Vector3 a, float d ) => new Vector3( a.x * d, a.y * d, a.z * d );

        public static bool operator ==( Vector3 a, Vector3 b ) => ( a - b ).magnitude < 1e-5f;

        public static bool operator !=( Vector3 a, Vector3 b ) => !( a == b );

        public override bool Equals( object o ) => o is Vector3 v && this == v;

        public override int GetHashCode() => HashCode.Combine( x, y, z );

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color( float r, float g, float b, float a )
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color( 1, 1, 1, 1 );

        public static Color operator +( Color x, Color y ) => new Color( x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a );

        public static Color operator -( Color x, Color y ) => new Color( x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a );

        public static Color operator *( Color x, float d ) => new Color( x.r * d, x.g * d, x.b * d, x.a * d );

        public override string ToString() => $"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})";
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect( float x, float y, float width, float height )
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray( Vector3 origin, Vector3 direction )
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;

        public static float Pow( float f, float p ) => MathF.Pow( f, p );

        public static float Round( float f ) => MathF.Round( f, MidpointRounding.ToEven );

        public static float Min( float a, float b ) => a < b ? a : b;

        public static float Max( float a, float b ) => a > b ? a : b;

        public static float Abs( float f ) => MathF.Abs( f );

        public static float Lerp( float a, float b, float t ) => a + ( b - a ) * Math.Clamp( t, 0.0f, 1.0f );
    }

    public static class Random
    {
        static System.Random myRandom = new System.Random();

        /// <summary>
        /// Never returns max, because NextDouble stays below 1, whereas Unity's float Range
        /// includes max.
        /// </summary>
        public static float Range( float min, float max ) => min + (float)myRandom.NextDouble() * ( max - min );

        public static int Range( int min, int max ) => max > min ? myRandom.Next( min, max ) : min;
    }
}
