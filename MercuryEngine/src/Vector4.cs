using System.Runtime.InteropServices;

namespace MercuryEngine
{
    /// <summary>
    /// Four plain floats in X, Y, Z, W order, as SpriteComponent.UVRect crosses to the engine.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Vector4
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Vector4(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }
    }
}
