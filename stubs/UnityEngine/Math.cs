// Stand-in for the engine's math types (Vector2, Vector3, Quaternion, Color, Rect, Mathf, Random): real math,
// with System.Numerics doing the rotations; angles in degrees and Euler angles in the engine's Z-X-Y order.
using System;
using Num = System.Numerics;

#pragma warning disable 660, 661

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1E-05f ? this / m : zero; } }
		public void Normalize() { this = normalized; }

		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		internal static Vector3 Unscale(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		// Nearly equal counts as equal, as in the engine.
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		internal Num.Vector3 N { get { return new Num.Vector3(x, y, z); } }
		internal static Vector3 From(Num.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		Num.Quaternion N { get { return new Num.Quaternion(x, y, z, w); } }
		static Quaternion From(Num.Quaternion q) { return new Quaternion(q.X, q.Y, q.Z, q.W); }
		internal Quaternion Normalized() { return From(Num.Quaternion.Normalize(N)); }

		public static Quaternion operator *(Quaternion a, Quaternion b) { return From(a.N * b.N); }
		public static Vector3 operator *(Quaternion q, Vector3 v) { return Vector3.From(Num.Vector3.Transform(v.N, q.N)); }
		public static Quaternion Inverse(Quaternion q) { return From(Num.Quaternion.Inverse(q.N)); }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			if (axis.sqrMagnitude < 1E-10f)
				return identity;
			return From(Num.Quaternion.CreateFromAxisAngle(axis.normalized.N, angle * (float)Math.PI / 180));
		}

		/// <summary>Turns z degrees about the z axis, then x about the x axis, then y about the y axis.</summary>
		public static Quaternion Euler(Vector3 e)
		{
			return AngleAxis(e.y, Vector3.up) * AngleAxis(e.x, new Vector3(1, 0, 0)) * AngleAxis(e.z, new Vector3(0, 0, 1));
		}

		public Vector3 eulerAngles {
			get {
				Vector3 f = this * new Vector3(0, 0, 1), r = this * new Vector3(1, 0, 0), u = this * Vector3.up;
				double x = Math.Asin(Math.Clamp(-f.y, -1, 1)), y = Math.Atan2(f.x, f.z), z = Math.Atan2(r.y, u.y);
				if (Math.Abs(f.y) > 0.9999f) {
					y = Math.Atan2(-r.z, r.x);
					z = 0;
				}
				return new Vector3(Degrees(x), Degrees(y), Degrees(z));
			}
		}

		static float Degrees(double radians) { return (float)((radians * 180 / Math.PI % 360 + 360) % 360); }

		internal static Quaternion FromToRotation(Vector3 from, Vector3 to)
		{
			Vector3 a = from.normalized, b = to.normalized;
			if (a.sqrMagnitude == 0 || b.sqrMagnitude == 0)
				return identity;
			var c = Num.Vector3.Cross(a.N, b.N);
			float d = Vector3.Dot(a, b);
			if (d < -0.999999f)
				return AngleAxis(180, Vector3.From(Num.Vector3.Cross(a.N, Math.Abs(a.x) < 0.9f ? Num.Vector3.UnitX : Num.Vector3.UnitY)));
			return new Quaternion(c.X, c.Y, c.Z, 1 + d).Normalized();
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public const float Rad2Deg = (float)(180 / Math.PI);
		public static float Abs(float f) { return Math.Abs(f); }
	}

	/// <summary>Seeded by the host, so runs repeat.</summary>
	public static class Random
	{
		/// <summary>
		/// Unity seeds its generator from a value that changes between runs; this stub starts from
		/// the fixed seed 0, so without InitState every run draws the same numbers.
		/// </summary>
		static System.Random random = new System.Random(0);
		public static void InitState(int seed) { random = new System.Random(seed); }
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
		public static float value { get { return (float)random.NextDouble(); } }
	}
}
