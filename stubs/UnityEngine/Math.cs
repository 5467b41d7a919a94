// Stand-in for the Unity engine: vectors, rotations and random numbers, on System.Numerics.
using System;
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine;

public struct Vector3 {
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }

    internal N.Vector3 n => new N.Vector3(x, y, z);

    public static Vector3 zero => new Vector3(0, 0, 0);

    public static Vector3 up => new Vector3(0, 1, 0);

    public float magnitude => n.Length();

    public void Normalize() => this = magnitude > 1e-5f ? this / magnitude : zero;

    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

    // Turns current toward target by at most maxRadiansDelta, and its length by at most maxMagnitudeDelta.
    public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta) {
        float from = current.magnitude, to = target.magnitude;
        if (from < 1e-5f || to < 1e-5f)
            return current + (target - current) * Math.Min(1, maxMagnitudeDelta / Math.Max(1e-5f, Distance(current, target)));
        float angle = MathF.Acos(Math.Clamp(N.Vector3.Dot(current.n / from, target.n / to), -1, 1));
        N.Vector3 axis = N.Vector3.Cross(current.n, target.n);
        if (axis.Length() < 1e-6f)
            axis = N.Vector3.Cross(current.n, Math.Abs(current.y) < from * 0.99f ? N.Vector3.UnitY : N.Vector3.UnitX);
        N.Quaternion turn = N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis), Math.Min(angle, maxRadiansDelta));
        return new Vector3(N.Vector3.Transform(current.n / from, turn) * (from + Math.Clamp(to - from, -maxMagnitudeDelta, maxMagnitudeDelta)));
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.n + b.n);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.n - b.n);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.n * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;
    public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.n / d);
    // Equal within 1e-5, as in Unity.
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public override bool Equals(object o) => o is Vector3 v && v == this;
    public override int GetHashCode() => n.GetHashCode();
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
}

public struct Vector2 {
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
}

public struct Quaternion {
    internal N.Quaternion q;

    internal Quaternion(N.Quaternion q) => this.q = q;

    public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

    // Unity's order: about Z, then X, then Y.
    public static Quaternion Euler(float x, float y, float z) =>
        new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180));

    public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

    // Turns forward to the direction with world up; identity for a zero vector.
    public static Quaternion LookRotation(Vector3 forward) {
        if (forward.magnitude < 1e-5f)
            return identity;
        N.Vector3 z = N.Vector3.Normalize(forward.n), x = N.Vector3.Cross(N.Vector3.UnitY, z);
        x = x.Length() < 1e-6f ? N.Vector3.UnitX : N.Vector3.Normalize(x);
        N.Vector3 y = N.Vector3.Cross(z, x);
        return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1)));
    }

    public static Quaternion Inverse(Quaternion r) => new Quaternion(N.Quaternion.Inverse(r.q));

    // In degrees from 0 to 360, in the order Euler takes them.
    public Vector3 eulerAngles {
        get {
            Func<double, float> degrees = a => (float)((a * 180 / Math.PI % 360 + 360) % 360);
            return new Vector3(degrees(Math.Asin(Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1))),
                degrees(Math.Atan2(2 * (q.W * q.Y + q.X * q.Z), 1 - 2 * (q.X * q.X + q.Y * q.Y))),
                degrees(Math.Atan2(2 * (q.W * q.Z + q.X * q.Y), 1 - 2 * (q.X * q.X + q.Z * q.Z))));
        }
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
    public static Vector3 operator *(Quaternion r, Vector3 v) => new Vector3(N.Vector3.Transform(v.n, r.q));
}

public struct Matrix4x4 {
    internal N.Matrix4x4 m;

    public Matrix4x4 inverse => new Matrix4x4 { m = N.Matrix4x4.Invert(m, out N.Matrix4x4 result) ? result : default };
}

public struct Ray {
    public Vector3 origin, direction;

    public Ray(Vector3 origin, Vector3 direction) {
        this.origin = origin;
        direction.Normalize();
        this.direction = direction;
    }
}

public static class Mathf {
    public static float Abs(float f) => Math.Abs(f);
}

// One fixed seed, so that a run repeats; InitState starts it anew.
public static class Random {
    static System.Random random = new System.Random(1);

    public static void InitState(int seed) => random = new System.Random(seed);

    public static float value => (float)random.NextDouble();

    // Without the upper bound.
    public static int Range(int min, int max) => random.Next(min, max);

    public static Vector3 onUnitSphere {
        get {
            float y = value * 2 - 1, angle = value * 2 * MathF.PI, r = MathF.Sqrt(1 - y * y);
            return new Vector3(r * MathF.Cos(angle), y, r * MathF.Sin(angle));
        }
    }
}
