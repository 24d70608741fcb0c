// Stand-in for the Unity engine, not Unity: vectors, rotations, colours and the maths the
// project calls.
using System;

namespace UnityEngine
{
    /// <summary>A point or direction in space.</summary>
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public override string ToString() => $"({this.x:F2}, {this.y:F2}, {this.z:F2})";
    }

    /// <summary>A rotation, as a unit quaternion.</summary>
    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);
        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        /// <summary>Degrees about z, then x, then y, as the engine applies them.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            float h = MathF.PI / 360f;
            Quaternion qx = new Quaternion(MathF.Sin(x * h), 0f, 0f, MathF.Cos(x * h));
            Quaternion qy = new Quaternion(0f, MathF.Sin(y * h), 0f, MathF.Cos(y * h));
            return qy * qx * new Quaternion(0f, 0f, MathF.Sin(z * h), MathF.Cos(z * h));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2f;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        /// <summary>Blends a toward b by t (clamped to 0..1) the shorter way, then normalises.</summary>
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0f ? -t : t;
            Quaternion q = new Quaternion(a.x * (1f - t) + b.x * s, a.y * (1f - t) + b.y * s, a.z * (1f - t) + b.z * s, a.w * (1f - t) + b.w * s);
            float length = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return length > 0f ? new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length) : identity;
        }
    }

    /// <summary>Float maths, in the engine's conventions.</summary>
    public static class Mathf
    {
        public const float Rad2Deg = 180f / MathF.PI;
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        public static float Clamp01(float value) => value < 0f ? 0f : value > 1f ? 1f : value;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        /// <summary>The signed shortest difference between two angles in degrees.</summary>
        public static float DeltaAngle(float current, float target)
        {
            float delta = ((target - current) % 360f + 360f) % 360f;
            return delta > 180f ? delta - 360f : delta;
        }
    }

    /// <summary>An RGBA colour with channels in 0..1.</summary>
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color operator *(Color c, float d) => new Color(c.r * d, c.g * d, c.b * d, c.a * d);
        public static bool operator ==(Color lhs, Color rhs) => lhs.r == rhs.r && lhs.g == rhs.g && lhs.b == rhs.b && lhs.a == rhs.a;
        public static bool operator !=(Color lhs, Color rhs) => !(lhs == rhs);
        public override bool Equals(object other) => other is Color c && this == c;
        public override int GetHashCode() => HashCode.Combine(this.r, this.g, this.b, this.a);
        public override string ToString() => $"RGBA({this.r:F3}, {this.g:F3}, {this.b:F3}, {this.a:F3})";
    }
}
