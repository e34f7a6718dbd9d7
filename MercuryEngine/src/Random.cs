/*
 * One shared System.Random backs every helper. Calling Seed replaces it, which makes later values
 * repeatable.
 */
using System;

namespace MercuryEngine
{
    public static class Random
    {
        private static System.Random _rng = new System.Random();

        public static void Seed(int seed) => _rng = new System.Random(seed);

        public static float Value => (float)_rng.NextDouble();

        /// <summary>
        /// NextDouble is in [0,1), so the result can equal min but never max. For example,
        /// Range(2f, 4f) with a draw of 0.5 gives 3.
        /// </summary>
        public static float Range(float min, float max) => min + (float)_rng.NextDouble() * (max - min);

        /// <summary>
        /// max is exclusive. Range(3,3) and Range(5,2) return min without drawing.
        /// </summary>
        public static int Range(int min, int max) => max <= min ? min : _rng.Next(min, max);

        public static bool Bool => _rng.Next(2) == 0;

        public static Vector2 InsideUnitCircle
        {
            get
            {
                float x, y;
                // Draws points in the square until one lands inside the unit circle. About 21% of
                // tries are rejected.
                do
                {
                    x = Range(-1f, 1f);
                    y = Range(-1f, 1f);
                } while (x * x + y * y > 1f);
                return new Vector2(x, y);
            }
        }
    }
}
