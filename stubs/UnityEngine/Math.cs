// Stand-in for the Unity engine: vectors, quaternions, Mathf, Random and Color, as Unity documents them.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float p_X, float p_Y) { x = p_X; y = p_Y; }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
        public static Vector2 one { get { return new Vector2(1f, 1f); } }
        public static Vector2 up { get { return new Vector2(0f, 1f); } }
        public static Vector2 down { get { return new Vector2(0f, -1f); } }
        public static Vector2 left { get { return new Vector2(-1f, 0f); } }
        public static Vector2 right { get { return new Vector2(1f, 0f); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
        internal float sqrMagnitude { get { return x * x + y * y; } }

        public Vector2 normalized
        {
            get { float m = magnitude; return m > 1e-5f ? this / m : zero; }
        }

        internal static float Dot(Vector2 p_A, Vector2 p_B) { return p_A.x * p_B.x + p_A.y * p_B.y; }
        public static float Distance(Vector2 p_A, Vector2 p_B) { return (p_A - p_B).magnitude; }

        public static float Angle(Vector2 p_From, Vector2 p_To)
        {
            float denominator = (float)Math.Sqrt(p_From.sqrMagnitude * p_To.sqrMagnitude);
            if (denominator < 1e-15f)
                return 0f;
            float dot = Mathf.Clamp(Dot(p_From, p_To) / denominator, -1f, 1f);
            return (float)Math.Acos(dot) * Mathf.Rad2Deg;
        }

        public static Vector2 MoveTowards(Vector2 p_Current, Vector2 p_Target, float p_MaxDistanceDelta)
        {
            Vector2 delta = p_Target - p_Current;
            float distance = delta.magnitude;
            if (distance <= p_MaxDistanceDelta || distance == 0f)
                return p_Target;
            return p_Current + delta / distance * p_MaxDistanceDelta;
        }

        public static Vector2 operator +(Vector2 p_A, Vector2 p_B) { return new Vector2(p_A.x + p_B.x, p_A.y + p_B.y); }
        public static Vector2 operator -(Vector2 p_A, Vector2 p_B) { return new Vector2(p_A.x - p_B.x, p_A.y - p_B.y); }
        public static Vector2 operator -(Vector2 p_A) { return new Vector2(-p_A.x, -p_A.y); }
        public static Vector2 operator *(Vector2 p_A, float p_D) { return new Vector2(p_A.x * p_D, p_A.y * p_D); }
        public static Vector2 operator *(float p_D, Vector2 p_A) { return new Vector2(p_A.x * p_D, p_A.y * p_D); }
        public static Vector2 operator /(Vector2 p_A, float p_D) { return new Vector2(p_A.x / p_D, p_A.y / p_D); }
        public static bool operator ==(Vector2 p_A, Vector2 p_B) { return (p_A - p_B).sqrMagnitude < 1e-10f; }
        public static bool operator !=(Vector2 p_A, Vector2 p_B) { return !(p_A == p_B); }
        public static implicit operator Vector3(Vector2 p_V) { return new Vector3(p_V.x, p_V.y, 0f); }
        public static implicit operator Vector2(Vector3 p_V) { return new Vector2(p_V.x, p_V.y); }

        public override bool Equals(object p_Other) { return p_Other is Vector2 v && x == v.x && y == v.y; }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
        public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ")"; }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float p_X, float p_Y, float p_Z) { x = p_X; y = p_Y; z = p_Z; }
        public Vector3(float p_X, float p_Y) { x = p_X; y = p_Y; z = 0f; }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
        public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
        internal static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        internal float sqrMagnitude { get { return x * x + y * y + z * z; } }

        public Vector3 normalized
        {
            get { float m = magnitude; return m > 1e-5f ? this / m : zero; }
        }

        public static float Distance(Vector3 p_A, Vector3 p_B) { return (p_A - p_B).magnitude; }
        internal static float Dot(Vector3 p_A, Vector3 p_B) { return p_A.x * p_B.x + p_A.y * p_B.y + p_A.z * p_B.z; }

        internal static Vector3 Cross(Vector3 p_A, Vector3 p_B)
        {
            return new Vector3(p_A.y * p_B.z - p_A.z * p_B.y, p_A.z * p_B.x - p_A.x * p_B.z, p_A.x * p_B.y - p_A.y * p_B.x);
        }

        internal static Vector3 Scale(Vector3 p_A, Vector3 p_B) { return new Vector3(p_A.x * p_B.x, p_A.y * p_B.y, p_A.z * p_B.z); }

        public static Vector3 Lerp(Vector3 p_A, Vector3 p_B, float p_T)
        {
            p_T = Mathf.Clamp01(p_T);
            return p_A + (p_B - p_A) * p_T;
        }

        public static Vector3 operator +(Vector3 p_A, Vector3 p_B) { return new Vector3(p_A.x + p_B.x, p_A.y + p_B.y, p_A.z + p_B.z); }
        public static Vector3 operator -(Vector3 p_A, Vector3 p_B) { return new Vector3(p_A.x - p_B.x, p_A.y - p_B.y, p_A.z - p_B.z); }
        public static Vector3 operator -(Vector3 p_A) { return new Vector3(-p_A.x, -p_A.y, -p_A.z); }
        public static Vector3 operator *(Vector3 p_A, float p_D) { return new Vector3(p_A.x * p_D, p_A.y * p_D, p_A.z * p_D); }
        public static Vector3 operator *(float p_D, Vector3 p_A) { return new Vector3(p_A.x * p_D, p_A.y * p_D, p_A.z * p_D); }
        public static Vector3 operator /(Vector3 p_A, float p_D) { return new Vector3(p_A.x / p_D, p_A.y / p_D, p_A.z / p_D); }
        public static bool operator ==(Vector3 p_A, Vector3 p_B) { return (p_A - p_B).sqrMagnitude < 1e-10f; }
        public static bool operator !=(Vector3 p_A, Vector3 p_B) { return !(p_A == p_B); }

        public override bool Equals(object p_Other) { return p_Other is Vector3 v && x == v.x && y == v.y && z == v.z; }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
        public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")"; }
    }

    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float p_X, float p_Y, float p_Z = 0f, float p_W = 0f) { x = p_X; y = p_Y; z = p_Z; w = p_W; }

        /// <summary>
        /// Prints every digit of each float, while Unity rounds each component to a fixed number of
        /// decimals.
        /// </summary>
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ", " + w + ")"; }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float p_X, float p_Y, float p_Z, float p_W) { x = p_X; y = p_Y; z = p_Z; w = p_W; }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        /// <summary>Rotates z degrees around the z axis, x degrees around the x axis and y degrees around the y axis, in that order.</summary>
        public static Quaternion Euler(float p_X, float p_Y, float p_Z)
        {
            return AxisAngle(0, p_Y) * AxisAngle(1, p_X) * AxisAngle(2, p_Z);
        }

        public static Quaternion Euler(Vector3 p_Euler) { return Euler(p_Euler.x, p_Euler.y, p_Euler.z); }

        // p_Axis: 0 = y, 1 = x, 2 = z
        private static Quaternion AxisAngle(int p_Axis, float p_Degrees)
        {
            float half = p_Degrees * Mathf.Deg2Rad * 0.5f;
            float s = (float)Math.Sin(half);
            float c = (float)Math.Cos(half);
            return p_Axis == 0 ? new Quaternion(0f, s, 0f, c) : p_Axis == 1 ? new Quaternion(s, 0f, 0f, c) : new Quaternion(0f, 0f, s, c);
        }

        public Vector3 eulerAngles
        {
            get
            {
                float m01 = 2f * (x * y - z * w), m02 = 2f * (x * z + y * w);
                float m10 = 2f * (x * y + z * w), m11 = 1f - 2f * (x * x + z * z), m12 = 2f * (y * z - x * w);
                float m22 = 1f - 2f * (x * x + y * y);
                float ex = (float)Math.Asin(Mathf.Clamp(-m12, -1f, 1f));
                float ey, ez;
                if (Math.Abs(m12) < 0.9999f)
                {
                    ey = (float)Math.Atan2(m02, m22);
                    ez = (float)Math.Atan2(m10, m11);
                }
                else
                {
                    float m00 = 1f - 2f * (y * y + z * z);
                    ey = (float)Math.Atan2(-2f * (x * z - y * w), m00);
                    ez = 0f;
                }
                return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
            }
        }

        private static float Wrap(float p_Degrees)
        {
            p_Degrees %= 360f;
            return p_Degrees < 0f ? p_Degrees + 360f : p_Degrees;
        }

        internal static Quaternion Inverse(Quaternion p_Q)
        {
            float n = p_Q.x * p_Q.x + p_Q.y * p_Q.y + p_Q.z * p_Q.z + p_Q.w * p_Q.w;
            return new Quaternion(-p_Q.x / n, -p_Q.y / n, -p_Q.z / n, p_Q.w / n);
        }

        /// <summary>
        /// A zero forward vector gives (0, 0, 0.5, 0) here: f, r and u all stay zero, so the last
        /// branch runs with t = 2. That is not a unit rotation. Unity returns the identity instead
        /// and logs that the viewing vector is zero.
        /// </summary>
        internal static Quaternion LookRotation(Vector3 p_Forward, Vector3 p_Up)
        {
            Vector3 f = p_Forward.normalized;
            Vector3 r = Vector3.Cross(p_Up, f).normalized;
            if (r.sqrMagnitude == 0f)
                r = Vector3.Cross(Vector3.forward, f).normalized;
            Vector3 u = Vector3.Cross(f, r);
            float trace = r.x + u.y + f.z;
            if (trace > 0f)
            {
                float s = (float)Math.Sqrt(trace + 1f) * 2f;
                return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s);
            }
            if (r.x > u.y && r.x > f.z)
            {
                float s = (float)Math.Sqrt(1f + r.x - u.y - f.z) * 2f;
                return new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            }
            if (u.y > f.z)
            {
                float s = (float)Math.Sqrt(1f + u.y - r.x - f.z) * 2f;
                return new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s);
            }
            float t = (float)Math.Sqrt(1f + f.z - r.x - u.y) * 2f;
            return new Quaternion((f.x + r.z) / t, (f.y + u.z) / t, 0.25f * t, (r.y - u.x) / t);
        }

        public static Quaternion operator *(Quaternion p_A, Quaternion p_B)
        {
            return new Quaternion(
                p_A.w * p_B.x + p_A.x * p_B.w + p_A.y * p_B.z - p_A.z * p_B.y,
                p_A.w * p_B.y + p_A.y * p_B.w + p_A.z * p_B.x - p_A.x * p_B.z,
                p_A.w * p_B.z + p_A.z * p_B.w + p_A.x * p_B.y - p_A.y * p_B.x,
                p_A.w * p_B.w - p_A.x * p_B.x - p_A.y * p_B.y - p_A.z * p_B.z);
        }

        public static Vector3 operator *(Quaternion p_Q, Vector3 p_V)
        {
            Vector3 u = new Vector3(p_Q.x, p_Q.y, p_Q.z);
            Vector3 t = 2f * Vector3.Cross(u, p_V);
            return p_V + p_Q.w * t + Vector3.Cross(u, t);
        }

        /// <summary>
        /// Prints every digit of each float, while Unity rounds each component to a fixed number of
        /// decimals.
        /// </summary>
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ", " + w + ")"; }
    }

    public static class Mathf
    {
        internal const float Deg2Rad = (float)(Math.PI / 180.0);
        internal const float Rad2Deg = (float)(180.0 / Math.PI);
        internal const float Epsilon = 1.401298E-45f;

        public static float Abs(float p_F) { return Math.Abs(p_F); }
        public static float Max(float p_A, float p_B) { return p_A > p_B ? p_A : p_B; }
        public static float Min(float p_A, float p_B) { return p_A < p_B ? p_A : p_B; }
        public static int Max(int p_A, int p_B) { return p_A > p_B ? p_A : p_B; }
        public static int Min(int p_A, int p_B) { return p_A < p_B ? p_A : p_B; }
        public static float Sign(float p_F) { return p_F >= 0f ? 1f : -1f; }
        internal static float Clamp01(float p_Value) { return Clamp(p_Value, 0f, 1f); }

        public static float Clamp(float p_Value, float p_Min, float p_Max)
        {
            return p_Value < p_Min ? p_Min : p_Value > p_Max ? p_Max : p_Value;
        }

        public static int Clamp(int p_Value, int p_Min, int p_Max)
        {
            return p_Value < p_Min ? p_Min : p_Value > p_Max ? p_Max : p_Value;
        }

        public static bool Approximately(float p_A, float p_B)
        {
            return Math.Abs(p_B - p_A) < Math.Max(1E-06f * Math.Max(Math.Abs(p_A), Math.Abs(p_B)), Epsilon * 8f);
        }

        public static float MoveTowards(float p_Current, float p_Target, float p_MaxDelta)
        {
            if (Math.Abs(p_Target - p_Current) <= p_MaxDelta)
                return p_Target;
            return p_Current + Sign(p_Target - p_Current) * p_MaxDelta;
        }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        /// <summary>
        /// The stub draws from System.Random, so a given seed gives a different sequence of numbers
        /// than in Unity, whose generator is its own.
        /// </summary>
        public static void InitState(int p_Seed) { generator = new System.Random(p_Seed); }

        /// <summary>A float between min and max, both inclusive.</summary>
        public static float Range(float p_Min, float p_Max)
        {
            return p_Min + (float)(generator.Next(0, int.MaxValue) / (double)(int.MaxValue - 1)) * (p_Max - p_Min);
        }

        /// <summary>An int between min (inclusive) and max (exclusive).</summary>
        public static int Range(int p_Min, int p_Max)
        {
            return p_Max <= p_Min ? p_Min : generator.Next(p_Min, p_Max);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float p_R, float p_G, float p_B, float p_A = 1f) { r = p_R; g = p_G; b = p_B; a = p_A; }

        public static Color red { get { return new Color(1f, 0f, 0f); } }
        public static Color blue { get { return new Color(0f, 0f, 1f); } }
        internal static Color white { get { return new Color(1f, 1f, 1f); } }

        /// <summary>
        /// Prints every digit of each channel, while Unity rounds each one to three decimals.
        /// </summary>
        public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
    }
}
