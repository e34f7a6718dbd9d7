using System;
using System.Runtime.InteropServices;

namespace MercuryEngine
{
    /// <summary>
    /// Three plain floats in X, Y, Z order; the layout crosses to the engine by ref and out.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3 Up => new Vector3(0f, 1f, 0f);
        public static Vector3 Right => new Vector3(1f, 0f, 0f);
        public static Vector3 Left => new Vector3(-1f, 0f, 0f);

        public float Length => MathF.Sqrt(X * X + Y * Y + Z * Z);

        /// <summary>
        /// A zero vector stays zero instead of dividing by zero.
        /// </summary>
        public Vector3 Normalized
        {
            get
            {
                float length = Length;
                return length > 0f ? new Vector3(X / length, Y / length, Z / length) : new Vector3();
            }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3 operator *(Vector3 a, float scalar) => new Vector3(a.X * scalar, a.Y * scalar, a.Z * scalar);
    }
}
