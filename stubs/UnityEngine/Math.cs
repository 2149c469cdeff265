// Stand-in for the game engine's math types (the engine itself can't be had here), with only the
// members that src/ and its host call. The game is 2D, so a Quaternion is a turn about z alone.
using System;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }

    public static Vector2 up => new Vector2(0, 1);
    public float magnitude => (float)Math.Sqrt(x * x + y * y);
    public Vector2 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector2();

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 forward => new Vector3(0, 0, 1);
    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3();

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
}

public struct Quaternion
{
    float degrees; // the turn about the z axis

    public static Quaternion identity => new Quaternion();
    /// <summary>
    /// Keeps only z, while Unity's Euler uses all three angles.
    /// </summary>
    public static Quaternion Euler(float x, float y, float z) => new Quaternion { degrees = z };
    /// <summary>
    /// Uses only the sign of axis.z, unlike Unity, which turns about any axis.
    /// </summary>
    public static Quaternion AngleAxis(float angle, Vector3 axis) => new Quaternion { degrees = axis.z < 0 ? -angle : angle };
    public Vector3 eulerAngles => new Vector3(0, 0, (degrees % 360 + 360) % 360);

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { degrees = a.degrees + b.degrees };
    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        double r = q.degrees * Math.PI / 180, cos = Math.Cos(r), sin = Math.Sin(r);
        return new Vector3((float)(v.x * cos - v.y * sin), (float)(v.x * sin + v.y * cos), v.z);
    }
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

    public static Color white => new Color(1, 1, 1, 1);
}

public static class Mathf
{
    public const float Rad2Deg = (float)(180 / Math.PI);
    public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
    public static int CeilToInt(float f) => (int)Math.Ceiling(f);
}

public static class Random
{
    static readonly System.Random random = new System.Random();
    /// <summary>
    /// Never returns max, since NextDouble stays below 1, while Unity's float Range can return it.
    /// </summary>
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}
