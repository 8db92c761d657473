// Stand-in for the engine's value types and maths: Vector2, Vector3, Quaternion, Color, Color32, Mathf, Rect,
// Bounds and Random (a seeded generator, so runs repeat).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Plain managed versions of the engine's vectors, rotations, colours, rectangles, bounds and
	/// maths helpers, written over System.Math in single precision. Quaternion methods rely on
	/// Vector3.Cross and Mathf, and the vector and colour interpolations clamp t through
	/// Mathf.Clamp01. Random wraps one shared System.Random, so every draw in a process comes from
	/// one stream.
	/// </summary>
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x_, float y_) { x = x_; y = y_; }
		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public float sqrMagnitude { get { return x * x + y * y; } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static Vector2 operator +(Vector2 a_, Vector2 b_) { return new Vector2(a_.x + b_.x, a_.y + b_.y); }
		public static Vector2 operator -(Vector2 a_, Vector2 b_) { return new Vector2(a_.x - b_.x, a_.y - b_.y); }
		public static Vector2 operator -(Vector2 a_) { return new Vector2(-a_.x, -a_.y); }
		public static Vector2 operator *(Vector2 a_, float f_) { return new Vector2(a_.x * f_, a_.y * f_); }
		public static Vector2 operator *(float f_, Vector2 a_) { return a_ * f_; }
		public static Vector2 operator /(Vector2 a_, float f_) { return new Vector2(a_.x / f_, a_.y / f_); }
		public static bool operator ==(Vector2 a_, Vector2 b_) { return (a_ - b_).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector2 a_, Vector2 b_) { return !(a_ == b_); }
		public override bool Equals(object o_) { return o_ is Vector2 && this == (Vector2)o_; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
		public static implicit operator Vector3(Vector2 v_) { return new Vector3(v_.x, v_.y, 0f); }
		public static implicit operator Vector2(Vector3 v_) { return new Vector2(v_.x, v_.y); }
		public static float Distance(Vector2 a_, Vector2 b_) { return (a_ - b_).magnitude; }
		public static float Dot(Vector2 a_, Vector2 b_) { return a_.x * b_.x + a_.y * b_.y; }
		public static Vector2 Lerp(Vector2 a_, Vector2 b_, float t_) { t_ = Mathf.Clamp01(t_); return a_ + (b_ - a_) * t_; }
		public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x_, float y_, float z_) { x = x_; y = y_; z = z_; }
		public Vector3(float x_, float y_) { x = x_; y = y_; z = 0f; }
		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public void Normalize() { this = normalized; }
		public void Set(float x_, float y_, float z_) { x = x_; y = y_; z = z_; }
		public static Vector3 operator +(Vector3 a_, Vector3 b_) { return new Vector3(a_.x + b_.x, a_.y + b_.y, a_.z + b_.z); }
		public static Vector3 operator -(Vector3 a_, Vector3 b_) { return new Vector3(a_.x - b_.x, a_.y - b_.y, a_.z - b_.z); }
		public static Vector3 operator -(Vector3 a_) { return new Vector3(-a_.x, -a_.y, -a_.z); }
		public static Vector3 operator *(Vector3 a_, float f_) { return new Vector3(a_.x * f_, a_.y * f_, a_.z * f_); }
		public static Vector3 operator *(float f_, Vector3 a_) { return a_ * f_; }
		public static Vector3 operator /(Vector3 a_, float f_) { return new Vector3(a_.x / f_, a_.y / f_, a_.z / f_); }
		public static bool operator ==(Vector3 a_, Vector3 b_) { return (a_ - b_).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 a_, Vector3 b_) { return !(a_ == b_); }
		public override bool Equals(object o_) { return o_ is Vector3 && this == (Vector3)o_; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
		public static float Dot(Vector3 a_, Vector3 b_) { return a_.x * b_.x + a_.y * b_.y + a_.z * b_.z; }
		public static Vector3 Cross(Vector3 a_, Vector3 b_) { return new Vector3(a_.y * b_.z - a_.z * b_.y, a_.z * b_.x - a_.x * b_.z, a_.x * b_.y - a_.y * b_.x); }
		public static float Distance(Vector3 a_, Vector3 b_) { return (a_ - b_).magnitude; }
		public static Vector3 Lerp(Vector3 a_, Vector3 b_, float t_) { t_ = Mathf.Clamp01(t_); return a_ + (b_ - a_) * t_; }
		public static Vector3 Scale(Vector3 a_, Vector3 b_) { return new Vector3(a_.x * b_.x, a_.y * b_.y, a_.z * b_.z); }
		public static Vector3 Normalize(Vector3 v_) { return v_.normalized; }
		public static Vector3 Project(Vector3 v_, Vector3 n_) { float d = Dot(n_, n_); return d < 1e-10f ? zero : n_ * (Dot(v_, n_) / d); }
		public static float Angle(Vector3 a_, Vector3 b_) { float d = (float)Math.Sqrt(a_.sqrMagnitude * b_.sqrMagnitude); return d < 1e-10f ? 0f : Mathf.Acos(Mathf.Clamp(Dot(a_, b_) / d, -1f, 1f)) * Mathf.Rad2Deg; }
		public static Vector3 Min(Vector3 a_, Vector3 b_) { return new Vector3(Math.Min(a_.x, b_.x), Math.Min(a_.y, b_.y), Math.Min(a_.z, b_.z)); }
		public static Vector3 Max(Vector3 a_, Vector3 b_) { return new Vector3(Math.Max(a_.x, b_.x), Math.Max(a_.y, b_.y), Math.Max(a_.z, b_.z)); }
		public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")"; }
	}

	/// <summary>
	/// Defines no == or != operators, which Unity's Quaternion has, so code that compares rotations
	/// with them does not build against this stub.
	/// </summary>
	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x_, float y_, float z_, float w_) { x = x_; y = y_; z = z_; w = w_; }
		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion operator *(Quaternion a_, Quaternion b_)
		{
			return new Quaternion(a_.w * b_.x + a_.x * b_.w + a_.y * b_.z - a_.z * b_.y,
				a_.w * b_.y + a_.y * b_.w + a_.z * b_.x - a_.x * b_.z,
				a_.w * b_.z + a_.z * b_.w + a_.x * b_.y - a_.y * b_.x,
				a_.w * b_.w - a_.x * b_.x - a_.y * b_.y - a_.z * b_.z);
		}
		public static Vector3 operator *(Quaternion q_, Vector3 v_)
		{
			Vector3 u = new Vector3(q_.x, q_.y, q_.z);
			Vector3 t = Vector3.Cross(u, v_) * 2f;
			return v_ + t * q_.w + Vector3.Cross(u, t);
		}

		/// Rotation about z, then x, then y (degrees), as the engine orders euler angles.
		public static Quaternion Euler(float x_, float y_, float z_)
		{
			return AngleAxis(y_, Vector3.up) * AngleAxis(x_, Vector3.right) * AngleAxis(z_, Vector3.forward);
		}
		public static Quaternion Euler(Vector3 v_) { return Euler(v_.x, v_.y, v_.z); }
		public static Quaternion AngleAxis(float angle_, Vector3 axis_)
		{
			Vector3 a = axis_.normalized;
			float h = angle_ * Mathf.Deg2Rad * 0.5f, s = (float)Math.Sin(h);
			return new Quaternion(a.x * s, a.y * s, a.z * s, (float)Math.Cos(h));
		}
		public Vector3 eulerAngles
		{
			get
			{
				float sx = Mathf.Clamp(2f * (w * x - y * z), -1f, 1f);
				return new Vector3(Mathf.Repeat(Mathf.Asin(sx) * Mathf.Rad2Deg, 360f),
					Mathf.Repeat(Mathf.Atan2(2f * (w * y + x * z), 1f - 2f * (x * x + y * y)) * Mathf.Rad2Deg, 360f),
					Mathf.Repeat(Mathf.Atan2(2f * (w * z + x * y), 1f - 2f * (x * x + z * z)) * Mathf.Rad2Deg, 360f));
			}
			set { this = Euler(value); }
		}
		public static Quaternion Inverse(Quaternion q_)
		{
			float n = q_.x * q_.x + q_.y * q_.y + q_.z * q_.z + q_.w * q_.w;
			return n < 1e-10f ? identity : new Quaternion(-q_.x / n, -q_.y / n, -q_.z / n, q_.w / n);
		}
		public static float Dot(Quaternion a_, Quaternion b_) { return a_.x * b_.x + a_.y * b_.y + a_.z * b_.z + a_.w * b_.w; }
		public static float Angle(Quaternion a_, Quaternion b_) { return Mathf.Acos(Mathf.Min(Mathf.Abs(Dot(a_, b_)), 1f)) * 2f * Mathf.Rad2Deg; }

		/// Turns z towards forward_ with y as close to up_ as it can.
		public static Quaternion LookRotation(Vector3 forward_, Vector3 up_)
		{
			Vector3 f = forward_.normalized;
			if (f == Vector3.zero) { return identity; }
			Vector3 r = Vector3.Cross(up_, f).normalized;
			if (r == Vector3.zero) { r = Vector3.Cross(Mathf.Abs(f.x) < 0.9f ? Vector3.right : Vector3.forward, f).normalized; }
			Vector3 u = Vector3.Cross(f, r);
			// rotation matrix with columns r, u, f
			float tr = r.x + u.y + f.z;
			Quaternion q;
			if (tr > 0f) { float s = (float)Math.Sqrt(tr + 1f) * 2f; q = new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s); }
			else if (r.x > u.y && r.x > f.z) { float s = (float)Math.Sqrt(1f + r.x - u.y - f.z) * 2f; q = new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s); }
			else if (u.y > f.z) { float s = (float)Math.Sqrt(1f + u.y - r.x - f.z) * 2f; q = new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s); }
			else { float s = (float)Math.Sqrt(1f + f.z - r.x - u.y) * 2f; q = new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, 0.25f * s, (r.y - u.x) / s); }
			return q;
		}
		public static Quaternion LookRotation(Vector3 forward_) { return LookRotation(forward_, Vector3.up); }

		public static Quaternion Lerp(Quaternion a_, Quaternion b_, float t_)
		{
			t_ = Mathf.Clamp01(t_);
			float s = Dot(a_, b_) < 0f ? -1f : 1f;
			Quaternion q = new Quaternion(a_.x + (s * b_.x - a_.x) * t_, a_.y + (s * b_.y - a_.y) * t_, a_.z + (s * b_.z - a_.z) * t_, a_.w + (s * b_.w - a_.w) * t_);
			float n = (float)Math.Sqrt(Dot(q, q));
			return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}
		public static Quaternion Slerp(Quaternion a_, Quaternion b_, float t_)
		{
			t_ = Mathf.Clamp01(t_);
			float d = Dot(a_, b_), s = 1f;
			if (d < 0f) { d = -d; s = -1f; }
			if (d > 0.9995f) { return Lerp(a_, b_, t_); }
			float th = (float)Math.Acos(d), sn = (float)Math.Sin(th);
			float ka = (float)Math.Sin((1f - t_) * th) / sn, kb = s * (float)Math.Sin(t_ * th) / sn;
			return new Quaternion(a_.x * ka + b_.x * kb, a_.y * ka + b_.y * kb, a_.z * ka + b_.z * kb, a_.w * ka + b_.w * kb);
		}
		public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ", " + w.ToString("F1") + ")"; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r_, float g_, float b_, float a_) { r = r_; g = g_; b = b_; a = a_; }
		public Color(float r_, float g_, float b_) { r = r_; g = g_; b = b_; a = 1f; }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
		public static Color yellow { get { return new Color(1f, 0.92f, 0.016f, 1f); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }
		public static Color operator *(Color c_, float f_) { return new Color(c_.r * f_, c_.g * f_, c_.b * f_, c_.a * f_); }
		public static Color operator *(Color c_, Color d_) { return new Color(c_.r * d_.r, c_.g * d_.g, c_.b * d_.b, c_.a * d_.a); }
		public static Color operator +(Color c_, Color d_) { return new Color(c_.r + d_.r, c_.g + d_.g, c_.b + d_.b, c_.a + d_.a); }
		public static Color operator -(Color c_, Color d_) { return new Color(c_.r - d_.r, c_.g - d_.g, c_.b - d_.b, c_.a - d_.a); }
		/// <summary>
		/// Compares channels exactly, unlike Unity, whose Color equality treats colours that differ
		/// by only a tiny amount as equal, so colours made by arithmetic may test unequal here.
		/// </summary>
		public static bool operator ==(Color c_, Color d_) { return c_.r == d_.r && c_.g == d_.g && c_.b == d_.b && c_.a == d_.a; }
		public static bool operator !=(Color c_, Color d_) { return !(c_ == d_); }
		public override bool Equals(object o_) { return o_ is Color && this == (Color)o_; }
		public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() << 2 ^ b.GetHashCode() >> 2 ^ a.GetHashCode() >> 1; }
		public static Color Lerp(Color c_, Color d_, float t_) { t_ = Mathf.Clamp01(t_); return c_ + (d_ - c_) * t_; }
		public static implicit operator Color(Color32 c_) { return new Color(c_.r / 255f, c_.g / 255f, c_.b / 255f, c_.a / 255f); }
		public override string ToString() { return "RGBA(" + r.ToString("F3") + ", " + g.ToString("F3") + ", " + b.ToString("F3") + ", " + a.ToString("F3") + ")"; }
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r_, byte g_, byte b_, byte a_) { r = r_; g = g_; b = b_; a = a_; }
		static byte toByte(float f_) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(f_) * 255f); }
		public static implicit operator Color32(Color c_) { return new Color32(toByte(c_.r), toByte(c_.g), toByte(c_.b), toByte(c_.a)); }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Epsilon = float.Epsilon;
		public static float Abs(float f_) { return Math.Abs(f_); }
		public static int Abs(int n_) { return Math.Abs(n_); }
		public static float Min(float a_, float b_) { return a_ < b_ ? a_ : b_; }
		public static int Min(int a_, int b_) { return a_ < b_ ? a_ : b_; }
		public static float Max(float a_, float b_) { return a_ > b_ ? a_ : b_; }
		public static int Max(int a_, int b_) { return a_ > b_ ? a_ : b_; }
		public static float Clamp(float f_, float min_, float max_) { return f_ < min_ ? min_ : (f_ > max_ ? max_ : f_); }
		public static int Clamp(int n_, int min_, int max_) { return n_ < min_ ? min_ : (n_ > max_ ? max_ : n_); }
		public static float Clamp01(float f_) { return Clamp(f_, 0f, 1f); }
		public static float Lerp(float a_, float b_, float t_) { return a_ + (b_ - a_) * Clamp01(t_); }
		public static float InverseLerp(float a_, float b_, float f_) { return a_ == b_ ? 0f : Clamp01((f_ - a_) / (b_ - a_)); }
		public static float Sin(float f_) { return (float)Math.Sin(f_); }
		public static float Cos(float f_) { return (float)Math.Cos(f_); }
		public static float Tan(float f_) { return (float)Math.Tan(f_); }
		public static float Asin(float f_) { return (float)Math.Asin(f_); }
		public static float Acos(float f_) { return (float)Math.Acos(f_); }
		public static float Atan(float f_) { return (float)Math.Atan(f_); }
		public static float Atan2(float y_, float x_) { return (float)Math.Atan2(y_, x_); }
		public static float Sqrt(float f_) { return (float)Math.Sqrt(f_); }
		public static float Pow(float f_, float p_) { return (float)Math.Pow(f_, p_); }
		public static float Exp(float f_) { return (float)Math.Exp(f_); }
		public static float Log(float f_) { return (float)Math.Log(f_); }
		public static float Floor(float f_) { return (float)Math.Floor(f_); }
		public static float Ceil(float f_) { return (float)Math.Ceiling(f_); }
		public static float Round(float f_) { return (float)Math.Round(f_); }
		public static int FloorToInt(float f_) { return (int)Math.Floor(f_); }
		public static int CeilToInt(float f_) { return (int)Math.Ceiling(f_); }
		public static int RoundToInt(float f_) { return (int)Math.Round(f_); }
		public static float Sign(float f_) { return f_ >= 0f ? 1f : -1f; }
		public static float Repeat(float f_, float len_) { return Clamp(f_ - Floor(f_ / len_) * len_, 0f, len_); }
		public static float PingPong(float f_, float len_) { f_ = Repeat(f_, len_ * 2f); return len_ - Abs(f_ - len_); }
		public static float MoveTowards(float a_, float b_, float d_) { return Abs(b_ - a_) <= d_ ? b_ : a_ + Sign(b_ - a_) * d_; }
		public static float SmoothStep(float a_, float b_, float t_) { t_ = Clamp01(t_); t_ = t_ * t_ * (3f - 2f * t_); return a_ + (b_ - a_) * t_; }
		/// <summary>
		/// The lower bound here is 1e-30, while Unity uses eight times float.Epsilon, so two values
		/// very near zero may be judged differently.
		/// </summary>
		public static bool Approximately(float a_, float b_) { return Abs(b_ - a_) < Max(1e-6f * Max(Abs(a_), Abs(b_)), 1e-30f); }
		public static float DeltaAngle(float a_, float b_) { float d = Repeat(b_ - a_, 360f); return d > 180f ? d - 360f : d; }
		public static float LerpAngle(float a_, float b_, float t_) { return a_ + DeltaAngle(a_, b_) * Clamp01(t_); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x_, float y_, float width_, float height_) { x = x_; y = y_; width = width_; height = height_; }
		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }
		public Vector2 center { get { return new Vector2(x + width * 0.5f, y + height * 0.5f); } }
		public Vector2 size { get { return new Vector2(width, height); } }
		public bool Contains(Vector2 p_) { return p_.x >= x && p_.x < xMax && p_.y >= y && p_.y < yMax; }
	}

	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center_, Vector3 size_) { center = center_; extents = size_ * 0.5f; }
		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Contains(Vector3 p_) { Vector3 a = min, b = max; return p_.x >= a.x && p_.x <= b.x && p_.y >= a.y && p_.y <= b.y && p_.z >= a.z && p_.z <= b.z; }
		public bool Intersects(Bounds o_)
		{
			return min.x <= o_.max.x && max.x >= o_.min.x && min.y <= o_.max.y && max.y >= o_.min.y && min.z <= o_.max.z && max.z >= o_.min.z;
		}
		public void Encapsulate(Vector3 p_) { Vector3 a = Vector3.Min(min, p_), b = Vector3.Max(max, p_); center = (a + b) * 0.5f; extents = (b - a) * 0.5f; }
	}

	/// Seeded, so a run repeats; EngineHost.reset reseeds it.
	public static class Random
	{
		/// <summary>
		/// Seeded with a fixed value, unlike Unity, which seeds its generator differently on each
		/// run.
		/// </summary>
		internal static System.Random pRand = new System.Random(1);
		/// <summary>
		/// NextDouble never returns 1, so this gives values in [0, 1), while Unity's value can be
		/// 1; the float Range below likewise never reaches max_, while Unity's float Range includes
		/// it.
		/// </summary>
		public static float value { get { return (float)pRand.NextDouble(); } }
		public static float Range(float min_, float max_) { return min_ + (max_ - min_) * (float)pRand.NextDouble(); }
		public static int Range(int min_, int max_) { return max_ <= min_ ? min_ : pRand.Next(min_, max_); }
	}
}
