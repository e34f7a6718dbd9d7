using System;
using System.Runtime.InteropServices;

namespace MercuryEngine
{
    /// <summary>
    /// Two plain floats in X, Y order; the layout crosses to the engine by ref and out.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vector2 Zero => new Vector2(0f, 0f);
        public static Vector2 Up => new Vector2(0f, 1f);
        public static Vector2 Down => new Vector2(0f, -1f);
        public static Vector2 Left => new Vector2(-1f, 0f);
        public static Vector2 Right => new Vector2(1f, 0f);

        public float Length => MathF.Sqrt(X * X + Y * Y);

        /// <summary>
        /// A zero vector stays zero instead of dividing by zero.
        /// </summary>
        public Vector2 Normalized
        {
            get
            {
                float length = Length;
                return length > 0f ? new Vector2(X / length, Y / length) : Zero;
            }
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.X + b.X, a.Y + b.Y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.X - b.X, a.Y - b.Y);
        public static Vector2 operator *(Vector2 a, float scalar) => new Vector2(a.X * scalar, a.Y * scalar);
    }
}
