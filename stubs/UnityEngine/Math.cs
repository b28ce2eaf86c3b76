// Stand-in of the Unity engine (not the engine): value types and math, written from what the game's scripts call.
using System;

namespace UnityEngine {

public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static Vector2 zero { get { return new Vector2(0, 0); } }
	public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
	public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this * (1 / m) : zero; } }
	public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
	public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }
	public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
	public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
	public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
	public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).magnitude < 1e-5f; }
	public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
	public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	public override bool Equals(object o) { return o is Vector2 && this == (Vector2)o; }
	public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode(); }
	public override string ToString() { return "(" + x.ToString("0.0") + ", " + y.ToString("0.0") + ")"; }
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
	public static Vector3 one { get { return new Vector3(1, 1, 1); } }
	public static Vector3 up { get { return new Vector3(0, 1, 0); } }
	public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
	public static Vector3 right { get { return new Vector3(1, 0, 0); } }
	public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
	public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this * (1 / m) : zero; } }
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
	public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
	public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
	public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
	public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
	public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	public static Vector3 operator *(float d, Vector3 a) { return a * d; }
	public static Vector3 operator /(Vector3 a, float d) { return a * (1 / d); }
	public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
	public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
	public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
	public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
	public override string ToString() { return "(" + x.ToString("0.0") + ", " + y.ToString("0.0") + ", " + z.ToString("0.0") + ")"; }
}

public struct Quaternion {
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

	public static Quaternion AngleAxis(float angle, Vector3 axis) {
		axis = axis.normalized;
		float h = angle * Mathf.Deg2Rad / 2, s = (float)Math.Sin(h);
		return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
	}
	// Unity order: z first, then x, then y.
	public static Quaternion Euler(float x, float y, float z) {
		return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
	}
	public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }

	public Vector3 eulerAngles {
		get {
			float sx = 2 * (w * x - y * z);
			float ex = Math.Abs(sx) >= 1 ? Math.Sign(sx) * 90f : (float)Math.Asin(sx) * Mathf.Rad2Deg;
			float ey = (float)Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y)) * Mathf.Rad2Deg;
			float ez = (float)Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z)) * Mathf.Rad2Deg;
			return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
		}
		set { this = Euler(value); }
	}
	static float Wrap(float a) { a %= 360; return a < 0 ? a + 360 : a; }

	public static Quaternion FromToRotation(Vector3 from, Vector3 to) {
		from = from.normalized; to = to.normalized;
		float d = Vector3.Dot(from, to);
		if (d < -0.99999f) {
			Vector3 axis = Vector3.Cross(Vector3.right, from);
			if (axis.magnitude < 1e-3f) axis = Vector3.Cross(Vector3.up, from);
			return AngleAxis(180, axis);
		}
		Vector3 c = Vector3.Cross(from, to);
		return Normalize(new Quaternion(c.x, c.y, c.z, 1 + d));
	}
	public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
		t = Mathf.Clamp01(t);
		if (a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
		return Normalize(new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t));
	}
	public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
	static Quaternion Normalize(Quaternion q) {
		float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
		return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
	}
	public static Quaternion operator *(Quaternion a, Quaternion b) {
		return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}
	public static Vector3 operator *(Quaternion q, Vector3 v) {
		Vector3 u = new Vector3(q.x, q.y, q.z);
		Vector3 t = Vector3.Cross(u, v) * 2;
		return v + t * q.w + Vector3.Cross(u, t);
	}
	/// <summary>
	/// A quaternion and its negation compare equal here because the dot product is taken as an
	/// absolute value; Unity tests the plain dot product against a tighter tolerance, so q and -q
	/// are unequal there.
	/// </summary>
	public static bool operator ==(Quaternion a, Quaternion b) { return Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w) > 0.99999f; }
	public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }
	public override bool Equals(object o) { return o is Quaternion && this == (Quaternion)o; }
	/// <summary>
	/// Every quaternion hashes to 0 in this stub, unlike Unity, which hashes its components; equal
	/// values still share a hash, but every quaternion key lands in one bucket.
	/// </summary>
	public override int GetHashCode() { return 0; }
}

public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public Color(float r, float g, float b) : this(r, g, b, 1) { }
	public static Color red { get { return new Color(1, 0, 0); } }
	public static Color blue { get { return new Color(0, 0, 1); } }
	public static Color white { get { return new Color(1, 1, 1); } }
	public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
	public static Color Lerp(Color x, Color y, float t) {
		t = Mathf.Clamp01(t);
		return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
	}
	/// <summary>
	/// Colours compare exactly, channel by channel, in this stub; Unity compares them as
	/// four-component vectors with a small tolerance, so nearly equal colours that match there
	/// differ here.
	/// </summary>
	public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
	public static bool operator !=(Color x, Color y) { return !(x == y); }
	public override bool Equals(object o) { return o is Color && this == (Color)o; }
	public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode(); }
	public override string ToString() { return "RGBA(" + r.ToString("0.00") + ", " + g.ToString("0.00") + ", " + b.ToString("0.00") + ", " + a.ToString("0.00") + ")"; }
}

public struct Rect {
	public float x, y, width, height;
	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	public override string ToString() { return "(" + x.ToString("0") + ", " + y.ToString("0") + ", " + width.ToString("0") + " x " + height.ToString("0") + ")"; }
}

public struct Ray {
	public Vector3 origin, direction;
	public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	public Vector3 GetPoint(float d) { return origin + direction * d; }
}

public struct RaycastHit {
	public Collider collider;
	public Vector3 point;
	public float distance;
	/// <summary>
	/// This is always the collider's own transform here; Unity gives the transform of the attached
	/// rigidbody when there is one, so a hit on a child collider reports the parent body there.
	/// </summary>
	public Transform transform { get { return collider != null ? collider.transform : null; } }
}

public static class Mathf {
	public const float PI = (float)Math.PI;
	public const float Deg2Rad = PI / 180f;
	public const float Rad2Deg = 180f / PI;
	public static float Sin(float f) { return (float)Math.Sin(f); }
	public static float Cos(float f) { return (float)Math.Cos(f); }
	public static float Atan(float f) { return (float)Math.Atan(f); }
	public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
	public static float Abs(float f) { return Math.Abs(f); }
	public static int Abs(int f) { return Math.Abs(f); }
	public static float Max(float a, float b) { return a > b ? a : b; }
	public static int Max(int a, int b) { return a > b ? a : b; }
	public static float Min(float a, float b) { return a < b ? a : b; }
	public static float Ceil(float f) { return (float)Math.Ceiling(f); }
	public static int FloorToInt(float f) { return (int)Math.Floor(f); }
	public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
	public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
	public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
	public static float Clamp01(float v) { return Clamp(v, 0, 1); }
	public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	public static float LerpAngle(float a, float b, float t) {
		float d = (b - a) % 360;
		if (d > 180) d -= 360;
		if (d < -180) d += 360;
		return a + d * Clamp01(t);
	}
}

public static class Random {
	/// <summary>
	/// Seeded with 1, so every run draws the same sequence; Unity seeds its generator differently
	/// on each start.
	/// </summary>
	internal static System.Random source = new System.Random(1);
	/// <summary>
	/// NextDouble never returns 1, while Unity's value can return 1.
	/// </summary>
	public static float value { get { return (float)source.NextDouble(); } }
}
}
