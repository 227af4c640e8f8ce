// Stand-in for Unity's math types (Vector2, Vector3, Quaternion, Mathf, Random), handing on to System.Numerics.
using SN = System.Numerics;

namespace UnityEngine
{
    /// <summary>
    /// Only fields and a constructor, where Unity's Vector2 also has operators and members such as
    /// magnitude.
    /// </summary>
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 up => new Vector3(0, 1, 0);

        internal SN.Vector3 N => new SN.Vector3(x, y, z);
        internal static Vector3 From(SN.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => From(a.N + b.N);
        public static Vector3 operator -(Vector3 a, Vector3 b) => From(a.N - b.N);
        public static Vector3 operator *(Vector3 a, float d) => From(a.N * d);
        public static float Distance(Vector3 a, Vector3 b) => SN.Vector3.Distance(a.N, b.N);

        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        SN.Quaternion N => new SN.Quaternion(x, y, z, w);
        static Quaternion From(SN.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);

        /// <summary>Degrees; turns about z, then x, then y, as Unity does.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            const float Deg2Rad = System.MathF.PI / 180;
            return From(SN.Quaternion.CreateFromYawPitchRoll(y * Deg2Rad, x * Deg2Rad, z * Deg2Rad));
        }

        /// <summary>The rotation whose z axis is forward and whose y axis lies toward up.</summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            SN.Vector3 f = SN.Vector3.Normalize(forward.N);
            SN.Vector3 side = SN.Vector3.Cross(upwards.N, f);
            SN.Vector3 r = side.LengthSquared() > 1e-12f ? SN.Vector3.Normalize(side) : SN.Vector3.UnitX;
            SN.Vector3 u = SN.Vector3.Cross(f, r);
            var m = new SN.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1);
            return From(SN.Quaternion.CreateFromRotationMatrix(m));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) =>
            From(SN.Quaternion.Slerp(a.N, b.N, System.Math.Clamp(t, 0f, 1f)));

        public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.From(SN.Vector3.Transform(v.N, q.N));
    }

    public static class Mathf
    {
        /// <summary>
        /// Only Rad2Deg is here; Unity's Mathf also holds Deg2Rad and functions such as Clamp.
        /// </summary>
        public const float Rad2Deg = 180f / System.MathF.PI;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }
}
