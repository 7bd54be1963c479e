// Plain stand-in for the NeoAxis engine: math types (real math, no engine behind).
using System;

namespace Engine.MathEx
{
	public struct Vec2
	{
		public float X, Y;
		public static readonly Vec2 Zero = new Vec2( 0, 0 );
		public Vec2( float x, float y ) { X = x; Y = y; }
		public float NormalizeFast()
		{
			float length = (float)Math.Sqrt( X * X + Y * Y );
			if( length != 0 ) { X /= length; Y /= length; }
			return length;
		}
		public static Vec2 operator +( Vec2 a, Vec2 b ) { return new Vec2( a.X + b.X, a.Y + b.Y ); }
		public static Vec2 operator -( Vec2 a, Vec2 b ) { return new Vec2( a.X - b.X, a.Y - b.Y ); }
		public static Vec2 operator *( Vec2 a, float b ) { return new Vec2( a.X * b, a.Y * b ); }
		public override string ToString() { return string.Format( "{0:0.##} {1:0.##}", X, Y ); }
	}

	public struct Vec2i
	{
		public int X, Y;
		public Vec2i( int x, int y ) { X = x; Y = y; }
		public void Clamp( Vec2i min, Vec2i max )
		{
			X = Math.Max( min.X, Math.Min( max.X, X ) );
			Y = Math.Max( min.Y, Math.Min( max.Y, Y ) );
		}
		public Vec2 ToVec2() { return new Vec2( X, Y ); }
		public static Vec2i operator +( Vec2i a, Vec2i b ) { return new Vec2i( a.X + b.X, a.Y + b.Y ); }
		public static Vec2i operator -( Vec2i a, Vec2i b ) { return new Vec2i( a.X - b.X, a.Y - b.Y ); }
		public static bool operator ==( Vec2i a, Vec2i b ) { return a.X == b.X && a.Y == b.Y; }
		public static bool operator !=( Vec2i a, Vec2i b ) { return !( a == b ); }
		public override bool Equals( object obj ) { return obj is Vec2i && this == (Vec2i)obj; }
		public override int GetHashCode() { return X * 397 ^ Y; }
	}

	public struct Vec3
	{
		public float X, Y, Z;
		public static readonly Vec3 Zero = new Vec3( 0, 0, 0 );
		public static readonly Vec3 YAxis = new Vec3( 0, 1, 0 );
		public static readonly Vec3 ZAxis = new Vec3( 0, 0, 1 );
		public Vec3( float x, float y, float z ) { X = x; Y = y; Z = z; }
		public static Vec3 Cross( Vec3 a, Vec3 b )
		{
			return new Vec3( a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X );
		}
		internal static float Dot( Vec3 a, Vec3 b ) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }
		public float Length() { return (float)Math.Sqrt( Dot( this, this ) ); }
		public Vec3 GetNormalize() { float l = Length(); return l == 0 ? this : this * ( 1 / l ); }
		public Vec2 ToVec2() { return new Vec2( X, Y ); }
		public bool Equals( Vec3 v, float epsilon )
		{
			return Math.Abs( X - v.X ) <= epsilon && Math.Abs( Y - v.Y ) <= epsilon && Math.Abs( Z - v.Z ) <= epsilon;
		}
		public static Vec3 operator +( Vec3 a, Vec3 b ) { return new Vec3( a.X + b.X, a.Y + b.Y, a.Z + b.Z ); }
		public static Vec3 operator -( Vec3 a, Vec3 b ) { return new Vec3( a.X - b.X, a.Y - b.Y, a.Z - b.Z ); }
		public static Vec3 operator *( Vec3 a, float b ) { return new Vec3( a.X * b, a.Y * b, a.Z * b ); }
		public static Vec3 operator *( Vec3 a, Quat b ) { return b * a; }
		public static Bounds operator +( Vec3 a, Bounds b ) { return new Bounds( a + b.Minimum, a + b.Maximum ); }
		public override string ToString() { return string.Format( "{0:0.##} {1:0.##} {2:0.##}", X, Y, Z ); }
	}

	public struct Quat
	{
		public float X, Y, Z, W;
		internal static readonly Quat Identity = new Quat( 0, 0, 0, 1 );
		internal Quat( float x, float y, float z, float w ) { X = x; Y = y; Z = z; W = w; }
		internal static Quat FromAxisAngle( Vec3 axis, float radians )
		{
			Vec3 a = axis.GetNormalize() * (float)Math.Sin( radians / 2 );
			return new Quat( a.X, a.Y, a.Z, (float)Math.Cos( radians / 2 ) );
		}
		public static Radian GetAngle( Quat a, Quat b )
		{
			float dot = Math.Abs( a.X * b.X + a.Y * b.Y + a.Z * b.Z + a.W * b.W );
			return new Radian( 2 * (float)Math.Acos( Math.Min( 1, dot ) ) );
		}
		public Mat3 ToMat3() { Mat3 m; ToMat3( out m ); return m; }
		public void ToMat3( out Mat3 result )
		{
			// columns are the rotated axes
			Vec3 x = this * new Vec3( 1, 0, 0 ), y = this * new Vec3( 0, 1, 0 ), z = this * Vec3.ZAxis;
			result = new Mat3( x.X, y.X, z.X, x.Y, y.Y, z.Y, x.Z, y.Z, z.Z );
		}
		public static Quat operator *( Quat a, Quat b )
		{
			return new Quat( a.W * b.X + a.X * b.W + a.Y * b.Z - a.Z * b.Y, a.W * b.Y + a.Y * b.W + a.Z * b.X - a.X * b.Z,
				a.W * b.Z + a.Z * b.W + a.X * b.Y - a.Y * b.X, a.W * b.W - a.X * b.X - a.Y * b.Y - a.Z * b.Z );
		}
		public static Vec3 operator *( Quat q, Vec3 v )
		{
			if( q.X == 0 && q.Y == 0 && q.Z == 0 && q.W == 0 )
				return v;
			Vec3 u = new Vec3( q.X, q.Y, q.Z );
			Vec3 t = Vec3.Cross( u, v ) * 2;
			return v + t * q.W + Vec3.Cross( u, t );
		}
	}

	public struct Mat3
	{
		public float M00, M01, M02, M10, M11, M12, M20, M21, M22;
		public static readonly Mat3 Identity = new Mat3( 1, 0, 0, 0, 1, 0, 0, 0, 1 );
		public static readonly Mat3 Zero = new Mat3();
		internal Mat3( float m00, float m01, float m02, float m10, float m11, float m12, float m20, float m21, float m22 )
		{
			M00 = m00; M01 = m01; M02 = m02; M10 = m10; M11 = m11; M12 = m12; M20 = m20; M21 = m21; M22 = m22;
		}
		internal Vec3 Column( int n ) { return n == 0 ? new Vec3( M00, M10, M20 ) : n == 1 ? new Vec3( M01, M11, M21 ) : new Vec3( M02, M12, M22 ); }
		public void Transpose()
		{
			this = new Mat3( M00, M10, M20, M01, M11, M21, M02, M12, M22 );
		}
	}

	public struct Mat4
	{
		internal Vec3 Translation;
		/// <summary>
		/// Only the translation is stored; the engine's Mat4 is a full 4x4 matrix whose rotation
		/// part FromTranslate sets to identity.
		/// </summary>
		public static Mat4 FromTranslate( Vec3 translate ) { Mat4 m; m.Translation = translate; return m; }
	}

	/// <summary>Euler angles in degrees.</summary>
	public struct Angles
	{
		float roll, pitch, yaw;
		public Angles( float roll, float pitch, float yaw ) { this.roll = roll; this.pitch = pitch; this.yaw = yaw; }
		public Quat ToQuat()
		{
			float d = (float)Math.PI / 180;
			return Quat.FromAxisAngle( Vec3.ZAxis, yaw * d ) * Quat.FromAxisAngle( Vec3.YAxis, pitch * d ) *
				Quat.FromAxisAngle( new Vec3( 1, 0, 0 ), roll * d );
		}
	}

	public struct Bounds
	{
		public Vec3 Minimum, Maximum;
		public static readonly Bounds Zero = new Bounds( Vec3.Zero );
		public Bounds( Vec3 v ) { Minimum = v; Maximum = v; }
		public Bounds( Vec3 minimum, Vec3 maximum ) { Minimum = minimum; Maximum = maximum; }
		public Vec3 GetSize() { return Maximum - Minimum; }
		internal Vec3 GetCenter() { return ( Minimum + Maximum ) * .5f; }
		public void Expand( Vec3 v ) { Minimum -= v; Maximum += v; }
		public void Expand( float v ) { Expand( new Vec3( v, v, v ) ); }
		internal void Add( Vec3 v )
		{
			Minimum = new Vec3( Math.Min( Minimum.X, v.X ), Math.Min( Minimum.Y, v.Y ), Math.Min( Minimum.Z, v.Z ) );
			Maximum = new Vec3( Math.Max( Maximum.X, v.X ), Math.Max( Maximum.Y, v.Y ), Math.Max( Maximum.Z, v.Z ) );
		}
		public void ToPoints( ref Vec3[] points )
		{
			for( int n = 0; n < 8; n++ )
				points[ n ] = new Vec3( ( n & 1 ) == 0 ? Minimum.X : Maximum.X, ( n & 2 ) == 0 ? Minimum.Y : Maximum.Y,
					( n & 4 ) == 0 ? Minimum.Z : Maximum.Z );
		}
		public bool IsContainsPoint( Vec3 p )
		{
			return p.X >= Minimum.X && p.Y >= Minimum.Y && p.Z >= Minimum.Z && p.X <= Maximum.X && p.Y <= Maximum.Y && p.Z <= Maximum.Z;
		}
		internal bool Intersects( Bounds b )
		{
			return Minimum.X <= b.Maximum.X && Maximum.X >= b.Minimum.X && Minimum.Y <= b.Maximum.Y && Maximum.Y >= b.Minimum.Y &&
				Minimum.Z <= b.Maximum.Z && Maximum.Z >= b.Minimum.Z;
		}
		/// <summary>Slab test: ray parameters (0..1 along ray.Direction) where the ray enters and leaves.</summary>
		internal bool RayIntersection( Ray ray, out float enter, out float leave )
		{
			enter = 0; leave = 1;
			for( int axis = 0; axis < 3; axis++ )
			{
				float o = axis == 0 ? ray.Origin.X : axis == 1 ? ray.Origin.Y : ray.Origin.Z;
				float d = axis == 0 ? ray.Direction.X : axis == 1 ? ray.Direction.Y : ray.Direction.Z;
				float min = axis == 0 ? Minimum.X : axis == 1 ? Minimum.Y : Minimum.Z;
				float max = axis == 0 ? Maximum.X : axis == 1 ? Maximum.Y : Maximum.Z;
				if( d == 0 )
				{
					if( o < min || o > max )
						return false;
					continue;
				}
				float t1 = ( min - o ) / d, t2 = ( max - o ) / d;
				enter = Math.Max( enter, Math.Min( t1, t2 ) );
				leave = Math.Min( leave, Math.Max( t1, t2 ) );
			}
			return enter <= leave;
		}
		public static bool operator ==( Bounds a, Bounds b ) { return a.Minimum.Equals( b.Minimum, 0 ) && a.Maximum.Equals( b.Maximum, 0 ); }
		public static bool operator !=( Bounds a, Bounds b ) { return !( a == b ); }
		public override bool Equals( object obj ) { return obj is Bounds && this == (Bounds)obj; }
		public override int GetHashCode() { return Minimum.GetHashCode() ^ Maximum.GetHashCode(); }
	}

	public struct Box
	{
		Vec3 center, extents;
		Mat3 axis;
		public Box( Vec3 center, Vec3 extents, Mat3 axis ) { this.center = center; this.extents = extents; this.axis = axis; }
		public void ToPoints( ref Vec3[] points )
		{
			for( int n = 0; n < 8; n++ )
				points[ n ] = center + axis.Column( 0 ) * ( ( n & 1 ) == 0 ? -extents.X : extents.X ) +
					axis.Column( 1 ) * ( ( n & 2 ) == 0 ? -extents.Y : extents.Y ) + axis.Column( 2 ) * ( ( n & 4 ) == 0 ? -extents.Z : extents.Z );
		}
		public Bounds ToBounds()
		{
			Vec3[] points = new Vec3[ 8 ];
			ToPoints( ref points );
			Bounds bounds = new Bounds( points[ 0 ] );
			foreach( Vec3 p in points )
				bounds.Add( p );
			return bounds;
		}
	}

	public struct ColorValue
	{
		float red, green, blue, alpha;
		public ColorValue( float red, float green, float blue ) : this( red, green, blue, 1 ) { }
		public ColorValue( float red, float green, float blue, float alpha ) { this.red = red; this.green = green; this.blue = blue; this.alpha = alpha; }
	}

	public struct Degree
	{
		float value;
		public Degree( float value ) { this.value = value; }
		internal Radian InRadians() { return new Radian( value * (float)Math.PI / 180 ); }
		public static implicit operator Degree( float value ) { return new Degree( value ); }
		internal float Value { get { return value; } }
		public static bool operator ==( Degree a, Degree b ) { return a.value == b.value; }
		public static bool operator !=( Degree a, Degree b ) { return a.value != b.value; }
		public static bool operator <( Degree a, Degree b ) { return a.value < b.value; }
		public static bool operator >( Degree a, Degree b ) { return a.value > b.value; }
		public override bool Equals( object obj ) { return obj is Degree && this == (Degree)obj; }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
	}

	public struct Radian
	{
		float value;
		public Radian( float value ) { this.value = value; }
		public Degree InDegrees() { return new Degree( value * 180 / (float)Math.PI ); }
		public static implicit operator Radian( float value ) { return new Radian( value ); }
		internal float Value { get { return value; } }
		public static bool operator <( Radian a, Radian b ) { return a.value < b.value; }
		public static bool operator >( Radian a, Radian b ) { return a.value > b.value; }
	}

	public static class MathFunctions
	{
		public static float Sin( float v ) { return (float)Math.Sin( v ); }
		public static float Cos( float v ) { return (float)Math.Cos( v ); }
		public static float ATan( float y, float x ) { return (float)Math.Atan2( y, x ); }
		public static float ATan16( float y, float x ) { return (float)Math.Atan2( y, x ); }
		public static float RadToDeg( float v ) { return v * 180 / (float)Math.PI; }
		public static float Pow( float x, float y ) { return (float)Math.Pow( x, y ); }
		public static void Clamp( ref float value, float min, float max ) { value = Math.Max( min, Math.Min( max, value ) ); }
	}

	public struct Plane
	{
		public enum Side { No, Positive, Negative }
		Vec3 normal;
		float d;
		public static Plane FromPoints( Vec3 a, Vec3 b, Vec3 c )
		{
			Plane plane;
			plane.normal = Vec3.Cross( b - a, c - a ).GetNormalize();
			plane.d = -Vec3.Dot( plane.normal, a );
			return plane;
		}
		public Side GetSide( Vec3 point )
		{
			float distance = Vec3.Dot( normal, point ) + d;
			return distance > 0 ? Side.Positive : distance < 0 ? Side.Negative : Side.No;
		}
	}

	/// <summary>A ray: Direction's length is the ray's length.</summary>
	public struct Ray
	{
		public Vec3 Origin, Direction;
		public Ray( Vec3 origin, Vec3 direction ) { Origin = origin; Direction = direction; }
	}

	public struct Rect
	{
		public Vec2 Minimum, Maximum;
		public static readonly Rect Cleared = new Rect( new Vec2( float.MaxValue, float.MaxValue ), new Vec2( float.MinValue, float.MinValue ) );
		public Rect( Vec2 v ) { Minimum = v; Maximum = v; }
		public Rect( Vec2 minimum, Vec2 maximum ) { Minimum = minimum; Maximum = maximum; }
		public Rect( float left, float top, float right, float bottom ) { Minimum = new Vec2( left, top ); Maximum = new Vec2( right, bottom ); }
		public void Add( Vec2 v )
		{
			Minimum = new Vec2( Math.Min( Minimum.X, v.X ), Math.Min( Minimum.Y, v.Y ) );
			Maximum = new Vec2( Math.Max( Maximum.X, v.X ), Math.Max( Maximum.Y, v.Y ) );
		}
		public bool IsCleared() { return Minimum.X > Maximum.X; }
		internal bool IsContainsPoint( Vec2 p ) { return p.X >= Minimum.X && p.Y >= Minimum.Y && p.X <= Maximum.X && p.Y <= Maximum.Y; }
		public Vec2 Size { get { return Maximum - Minimum; } }
		public Vec2 LeftTop { get { return Minimum; } }
		public Vec2 RightBottom { get { return Maximum; } }
	}

	public struct Recti
	{
		Vec2i leftTop, rightBottom;
		public Recti( Vec2i leftTop, Vec2i rightBottom ) { this.leftTop = leftTop; this.rightBottom = rightBottom; }
		public int Left { get { return leftTop.X; } }
		public int Top { get { return leftTop.Y; } }
		public int Right { get { return rightBottom.X; } }
		public int Bottom { get { return rightBottom.Y; } }
		public Vec2i Size { get { return rightBottom - leftTop; } }
	}

	/// <summary>The world's random numbers.</summary>
	public class Random
	{
		System.Random random;
		internal Random( int seed ) { random = new System.Random( seed ); }
		public float NextFloat() { return (float)random.NextDouble(); }
		public int Next( int maxValue ) { return random.Next( maxValue ); }
	}
}
