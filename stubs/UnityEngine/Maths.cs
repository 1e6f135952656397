// Stands in for the engine: vector, rotation, colour and number maths, and random numbers.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public Vector2 normalized { get { Vector2 v = this; v.Normalize(); return v; } }

		public void Normalize() {
			float m = magnitude;
			if(m > 1e-5f){
				x /= m;
				y /= m;
			}else{
				x = 0;
				y = 0;
			}
		}

		public static Vector2 Scale(Vector2 a, Vector2 b) {
			return new Vector2(a.x * b.x, a.y * b.y);
		}

		public static float Distance(Vector2 a, Vector2 b) {
			return new Vector2(a.x - b.x, a.y - b.y).magnitude;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) {
			return new Vector2(a.x + b.x, a.y + b.y);
		}

		public static implicit operator Vector2(Vector3 v) {
			return new Vector2(v.x, v.y);
		}

		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
	}

	/// <summary>A turn about z alone, as the scripts only turn about z.</summary>
	public struct Quaternion {
		internal float angle; // degrees

		/// <summary>
		/// Keeps only z and drops x and y, unlike Unity, whose Euler turns about all three axes.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z) {
			return new Quaternion { angle = z };
		}

		public static Quaternion Euler(Vector3 euler) {
			return Euler(euler.x, euler.y, euler.z);
		}

		public Vector3 eulerAngles { get { return new Vector3(0, 0, (angle % 360 + 360) % 360); } }

		/// <summary>Interpolates the unit quaternions the short way round, then normalizes.</summary>
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
			t = Math.Clamp(t, 0f, 1f);
			double az = Math.Sin(a.angle * Math.PI / 360), aw = Math.Cos(a.angle * Math.PI / 360);
			double bz = Math.Sin(b.angle * Math.PI / 360), bw = Math.Cos(b.angle * Math.PI / 360);
			if(az * bz + aw * bw < 0){
				bz = -bz;
				bw = -bw;
			}
			return new Quaternion { angle = (float)(Math.Atan2(az + (bz - az) * t, aw + (bw - aw) * t) * 360 / Math.PI) };
		}

		internal Vector2 Turn(Vector2 v) {
			double r = angle * Math.PI / 180;
			return new Vector2((float)(v.x * Math.Cos(r) - v.y * Math.Sin(r)), (float)(v.x * Math.Sin(r) + v.y * Math.Cos(r)));
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b) {
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1;
		}

		public static Color white { get { return new Color(1, 1, 1); } }
	}

	public static class Mathf {
		public const float Rad2Deg = (float)(180 / Math.PI);

		public static float Floor(float f) {
			return (float)Math.Floor(f);
		}

		public static float Abs(float f) {
			return Math.Abs(f);
		}

		public static float Sign(float f) {
			return f >= 0 ? 1 : -1;
		}

		public static float Atan2(float y, float x) {
			return (float)Math.Atan2(y, x);
		}

		/// <summary>The shortest turn from current to target, in (-180, 180].</summary>
		public static float DeltaAngle(float current, float target) {
			float delta = ((target - current) % 360 + 360) % 360;
			return delta > 180 ? delta - 360 : delta;
		}
	}

	public static class Random {
		/// <summary>
		/// Seeded with 0 here and again by Engine.Reset, so every run draws the same numbers,
		/// unlike Unity, which seeds differently at each start.
		/// </summary>
		internal static System.Random source = new System.Random(0);

		public static float value { get { return (float)source.NextDouble(); } }
	}
}
