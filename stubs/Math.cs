// Plain stand-in for Unity's math types, written from the calls of the game's scripts;
// System.Numerics does the quaternion arithmetic.
using System;
using N = System.Numerics;

namespace UnityEngine {

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero {
			get { return new Vector3(0f, 0f, 0f); }
		}

		public static Vector3 up {
			get { return new Vector3(0f, 1f, 0f); }
		}

		public float magnitude {
			get { return MathF.Sqrt(x * x + y * y + z * z); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Math.Clamp(t, 0f, 1f);
		}

		public override string ToString() {
			return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}

		internal N.Vector3 N {
			get { return new N.Vector3(x, y, z); }
		}
	}

	public struct Quaternion {
		private N.Quaternion q;

		Quaternion(N.Quaternion q) {
			this.q = q;
		}

		public static Quaternion identity {
			get { return new Quaternion(N.Quaternion.Identity); }
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			return new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.N), angle * Mathf.PI / 180f));
		}

		/// <summary>Unity's order: Z first, then X, then Y.</summary>
		public static Quaternion Euler(float x, float y, float z) {
			return AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1f, 0f, 0f)) * AngleAxis(z, new Vector3(0f, 0f, 1f));
		}

		public static Quaternion Euler(Vector3 euler) {
			return Euler(euler.x, euler.y, euler.z);
		}

		/// <summary>Degrees in 0..360, read back in the order that Euler applies them.</summary>
		public Vector3 eulerAngles {
			get {
				Vector3 forward = this * new Vector3(0f, 0f, 1f);
				Vector3 right = this * new Vector3(1f, 0f, 0f);
				Vector3 up = this * Vector3.up;
				return new Vector3(Degrees(MathF.Asin(Math.Clamp(-forward.y, -1f, 1f))), Degrees(MathF.Atan2(forward.x, forward.z)), Degrees(MathF.Atan2(right.y, up.y)));
			}
		}

		static float Degrees(float radians) {
			float d = (radians * 180f / Mathf.PI % 360f + 360f) % 360f;
			return d >= 360f ? 0f : d;
		}

		/// <summary>
		/// A zero forward divides by a magnitude of zero here and gives NaN angles, while Unity
		/// logs a warning and returns the identity.
		/// </summary>
		public static Quaternion LookRotation(Vector3 forward) {
			return Euler(-MathF.Asin(forward.y / forward.magnitude) * 180f / Mathf.PI, MathF.Atan2(forward.x, forward.z) * 180f / Mathf.PI, 0f);
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
			return new Quaternion(N.Quaternion.Lerp(a.q, b.q, Math.Clamp(t, 0f, 1f)));
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
			return new Quaternion(N.Quaternion.Slerp(a.q, b.q, Math.Clamp(t, 0f, 1f)));
		}

		public static Quaternion Inverse(Quaternion rotation) {
			return new Quaternion(N.Quaternion.Inverse(rotation.q));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(a.q * b.q);
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point) {
			N.Vector3 v = N.Vector3.Transform(point.N, rotation.q);
			return new Vector3(v.X, v.Y, v.Z);
		}
	}

	public static class Mathf {
		public const float PI = MathF.PI;

		public static float Sin(float f) {
			return MathF.Sin(f);
		}

		public static float Cos(float f) {
			return MathF.Cos(f);
		}

		public static float Min(float a, float b) {
			return MathF.Min(a, b);
		}

		public static float Max(float a, float b) {
			return MathF.Max(a, b);
		}

		public static float Lerp(float a, float b, float t) {
			return a + (b - a) * Math.Clamp(t, 0f, 1f);
		}
	}

	public static class Random {
		static readonly System.Random random = new System.Random();

		/// <summary>The upper bound is left out.</summary>
		public static int Range(int min, int max) {
			return random.Next(min, max);
		}

		/// <summary>
		/// max itself is never returned here, since NextDouble stays below 1; Unity's float Range
		/// includes max.
		/// </summary>
		public static float Range(float min, float max) {
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white {
			get { return new Color(1f, 1f, 1f, 1f); }
		}
	}
}
