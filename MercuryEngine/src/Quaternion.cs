using System;
using System.Runtime.InteropServices;

namespace MercuryEngine
{
    /// <summary>
    /// Rotation as four plain floats in X, Y, Z, W order. Euler angles turn about X first, then Y,
    /// then Z (q = qZ * qY * qX); Forward is +Z, Up is +Y.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Quaternion
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Quaternion(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        /// <summary>
        /// Euler angles in degrees.
        /// </summary>
        public static Quaternion Euler(Vector3 degrees)
        {
            const float halfRadians = 0.017453292f * 0.5f;
            float cx = MathF.Cos(degrees.X * halfRadians), sx = MathF.Sin(degrees.X * halfRadians);
            float cy = MathF.Cos(degrees.Y * halfRadians), sy = MathF.Sin(degrees.Y * halfRadians);
            float cz = MathF.Cos(degrees.Z * halfRadians), sz = MathF.Sin(degrees.Z * halfRadians);
            return new Quaternion(
                sx * cy * cz - cx * sy * sz,
                cx * sy * cz + sx * cy * sz,
                cx * cy * sz - sx * sy * cz,
                cx * cy * cz + sx * sy * sz);
        }

        /// <summary>
        /// The rotation that turns +Z onto forward with +Y as close to up as it can be. A forward
        /// parallel to up gives the identity.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            Vector3 f = forward.Normalized;
            Vector3 r = Cross(up, f).Normalized;
            if (r.Length == 0f)
                return new Quaternion(0f, 0f, 0f, 1f);
            Vector3 u = Cross(f, r);

            // Columns r, u, f of the rotation matrix, turned into a quaternion.
            float trace = r.X + u.Y + f.Z;
            if (trace > 0f)
            {
                float s = MathF.Sqrt(trace + 1f) * 2f;
                return new Quaternion((u.Z - f.Y) / s, (f.X - r.Z) / s, (r.Y - u.X) / s, 0.25f * s);
            }
            if (r.X > u.Y && r.X > f.Z)
            {
                float s = MathF.Sqrt(1f + r.X - u.Y - f.Z) * 2f;
                return new Quaternion(0.25f * s, (u.X + r.Y) / s, (f.X + r.Z) / s, (u.Z - f.Y) / s);
            }
            if (u.Y > f.Z)
            {
                float s = MathF.Sqrt(1f + u.Y - r.X - f.Z) * 2f;
                return new Quaternion((u.X + r.Y) / s, 0.25f * s, (f.Y + u.Z) / s, (f.X - r.Z) / s);
            }
            {
                float s = MathF.Sqrt(1f + f.Z - r.X - u.Y) * 2f;
                return new Quaternion((f.X + r.Z) / s, (f.Y + u.Z) / s, 0.25f * s, (r.Y - u.X) / s);
            }
        }

        /// <summary>
        /// a * b applies b first, then a.
        /// </summary>
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.W * b.X + a.X * b.W + a.Y * b.Z - a.Z * b.Y,
            a.W * b.Y - a.X * b.Z + a.Y * b.W + a.Z * b.X,
            a.W * b.Z + a.X * b.Y - a.Y * b.X + a.Z * b.W,
            a.W * b.W - a.X * b.X - a.Y * b.Y - a.Z * b.Z);

        private static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
    }
}
