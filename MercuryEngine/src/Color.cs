/*
 * Holds a colour as four floats in R, G, B, A order; the sequential layout keeps that field order
 * when the struct is marshalled.
 */
using System.Runtime.InteropServices;

namespace MercuryEngine
{
    /// <summary>
    /// RGBA as four plain floats, 0..1 each.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Color
    {
        public float R;
        public float G;
        public float B;
        public float A;

        public Color(float r, float g, float b, float a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }
    }
}
