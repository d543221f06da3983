// Plain stand-in for the Unity engine: Vector2, Vector3, Quaternion.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Far fewer members than Unity's types, with no equality operators, normalisation or
	/// interpolation, and Quaternion.Euler is internal here where Unity's is public.
	/// </summary>
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		// Unity's order: z, then x, then y.
		internal static Quaternion Euler(Vector3 e)
		{
			float x = e.x, y = e.y, z = e.z;
			double hx = x * Mathf.Deg2Rad * 0.5, hy = y * Mathf.Deg2Rad * 0.5, hz = z * Mathf.Deg2Rad * 0.5;
			Quaternion qx = new Quaternion((float)Math.Sin(hx), 0f, 0f, (float)Math.Cos(hx));
			Quaternion qy = new Quaternion(0f, (float)Math.Sin(hy), 0f, (float)Math.Cos(hy));
			Quaternion qz = new Quaternion(0f, 0f, (float)Math.Sin(hz), (float)Math.Cos(hz));
			return qy * qx * qz;
		}

		public Vector3 eulerAngles
		{
			get
			{
				double sx = Math.Clamp(2.0 * (w * x - y * z), -1.0, 1.0), ex, ey, ez;
				ex = Math.Asin(sx);
				if (Math.Abs(sx) < 0.99999)
				{
					ey = Math.Atan2(2.0 * (x * z + w * y), 1.0 - 2.0 * (x * x + y * y));
					ez = Math.Atan2(2.0 * (x * y + w * z), 1.0 - 2.0 * (x * x + z * z));
				}
				else
				{
					ey = Math.Atan2(-2.0 * (x * z - w * y), 1.0 - 2.0 * (y * y + z * z));
					ez = 0.0;
				}
				return new Vector3(Deg(ex), Deg(ey), Deg(ez));
			}
		}

		static float Deg(double r)
		{
			double d = r * Mathf.Rad2Deg % 360.0;
			return (float)(d < 0 ? d + 360.0 : d);
		}

		public static Quaternion Inverse(Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			return n == 0f ? q : new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Cross(u, v);
			return v + q.w * t + Cross(u, t);
		}

		static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
	}
}
