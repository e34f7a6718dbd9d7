using System;

namespace MercuryEngine
{
    /// <summary>
    /// Float versions of the math helpers that scripts call.
    /// </summary>
    public static class Mathf
    {
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);

        public static float Clamp01(float value) => value < 0f ? 0f : value > 1f ? 1f : value;

        public static float Exp(float power) => MathF.Exp(power);

        /// <summary>
        /// t is clamped to 0..1, so the result stays between a and b.
        /// </summary>
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        public static float Max(float a, float b) => a > b ? a : b;
    }
}
