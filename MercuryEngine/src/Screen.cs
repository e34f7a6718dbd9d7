namespace MercuryEngine
{
    // Current framebuffer state.
    public static class Screen
    {
        /// <summary>
        /// Values are in pixels and are read fresh from the engine on every access.
        /// </summary>
        public static int Width => InternalCalls.Screen_GetWidth();

        public static int Height => InternalCalls.Screen_GetHeight();

        // Convenience computed on the script side; no engine call required.
        public static float Aspect
        {
            get
            {
                // Height is read once so a single consistent value is used. A zero height gives 0
                // instead of dividing by zero.
                int h = Height;
                return h > 0 ? (float)Width / h : 0f;
            }
        }
    }
}
