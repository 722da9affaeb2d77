// Stand-in for the Unity engine: the vectors, rotations, colours and numbers that Spectrum's scripts use.
// The vector and rotation math hands on to System.Numerics.
using N = System.Numerics;

namespace UnityEngine {

public struct Vector3 {
    public float x, y, z;

    public Vector3(float x, float y, float z) {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    public static Vector3 one { get { return new Vector3(1, 1, 1); } }
    public static Vector3 up { get { return new Vector3(0, 1, 0); } }
    public static Vector3 down { get { return new Vector3(0, -1, 0); } }
    public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
    public static Vector3 right { get { return new Vector3(1, 0, 0); } }
    public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

    public Vector3 normalized {
        get {
            if (Magnitude(this) < 1e-5f) return zero;
            return From(N.Vector3.Normalize(ToNumerics()));
        }
    }

    public void Normalize() {
        this = normalized;
    }

    public static float Magnitude(Vector3 v) {
        return v.ToNumerics().Length();
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return From(a.ToNumerics() + b.ToNumerics()); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return From(a.ToNumerics() - b.ToNumerics()); }
    public static Vector3 operator *(Vector3 v, float f) { return From(v.ToNumerics() * f); }
    public static Vector3 operator *(float f, Vector3 v) { return v * f; }
    public static Vector3 operator /(Vector3 v, float f) { return From(v.ToNumerics() / f); }

    internal N.Vector3 ToNumerics() { return new N.Vector3(x, y, z); }
    internal static Vector3 From(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }

    public override string ToString() {
        return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }
}

public struct Vector2 {
    public float x, y;

    public Vector2(float x, float y) {
        this.x = x;
        this.y = y;
    }
}

public struct Quaternion {
    internal N.Quaternion q;

    internal Quaternion(N.Quaternion q) { this.q = q; }

    /// <summary>
    /// Internal here, like Euler and AngleAxis, so scripts can't call them, unlike Unity, where
    /// Quaternion.identity, Quaternion.Euler and Quaternion.AngleAxis are public.
    /// </summary>
    internal static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }

    // Unity's order: z first, then x, then y, in degrees.
    internal static Quaternion Euler(Vector3 e) {
        return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(e.y * Mathf.Deg2Rad, e.x * Mathf.Deg2Rad, e.z * Mathf.Deg2Rad));
    }

    internal static Quaternion AngleAxis(float angle, Vector3 axis) {
        return new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.ToNumerics()), angle * Mathf.Deg2Rad));
    }

    internal Quaternion Inverse() { return new Quaternion(N.Quaternion.Inverse(q)); }

    // Each angle in [0, 360).
    internal Vector3 eulerAngles {
        get {
            float x = Mathf.Asin(System.Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1));
            float y = Mathf.Atan2(2 * (q.W * q.Y + q.X * q.Z), 1 - 2 * (q.X * q.X + q.Y * q.Y));
            float z = Mathf.Atan2(2 * (q.W * q.Z + q.X * q.Y), 1 - 2 * (q.X * q.X + q.Z * q.Z));
            return new Vector3(Degrees(x), Degrees(y), Degrees(z));
        }
    }

    static float Degrees(float radians) {
        float d = (radians * Mathf.Rad2Deg) % 360 + 360;
        return d >= 360 ? d - 360 : d;
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(a.q * b.q); }
    public static Vector3 operator *(Quaternion a, Vector3 v) { return Vector3.From(N.Vector3.Transform(v.ToNumerics(), a.q)); }
}

public struct Color {
    public float r, g, b, a;

    public Color(float r, float g, float b) : this(r, g, b, 1) {
    }

    public Color(float r, float g, float b, float a) {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

    public static Color yellow { get { return new Color(1, 1, 0); } }

    public override string ToString() {
        return string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a);
    }
}

public struct Rect {
    public float x, y, width, height;

    public Rect(float x, float y, float width, float height) {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }
}

public static class Mathf {
    public const float Rad2Deg = (float)(180 / System.Math.PI);
    /// <summary>
    /// Internal here, unlike Unity's public Mathf.Deg2Rad.
    /// </summary>
    internal const float Deg2Rad = (float)(System.Math.PI / 180);

    public static float Atan2(float y, float x) { return (float)System.Math.Atan2(y, x); }
    public static float Sin(float f) { return (float)System.Math.Sin(f); }
    internal static float Asin(float f) { return (float)System.Math.Asin(f); }
}

public static class Random {
    static System.Random random = new System.Random();

    // The maximum is left out.
    public static int Range(int min, int max) { return random.Next(min, max); }
    public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    public static float value { get { return (float)random.NextDouble(); } }
}

}
