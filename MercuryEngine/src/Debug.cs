namespace MercuryEngine
{
    /// <summary>
    /// Console output and timed debug lines, all forwarded to native.
    /// </summary>
    public class Debug
    {
        public static void Log(string message)
        {
            InternalCalls.Console_Log(message);
        }

        public static void Warn(string message)
        {
            InternalCalls.Console_Warn(message);
        }

        public static void Error(string message)
        {
            InternalCalls.Console_Error(message);
        }

        // 3D world-space debug lines, drawn natively for the given duration (white by default).
        public static void DrawLine(Vector3 start, Vector3 end, float duration = 0) => DrawLine(start, end, new Color(1, 1, 1, 1), duration);
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0)
        {
            // Arguments are passed by ref to match the native signature; they are local copies, so
            // callers' values are untouched.
            InternalCalls.Debug_DrawLine(ref start, ref end, ref color, duration);
        }

        // Ray convenience: a line from origin along direction (length = direction magnitude; normalize
        // the direction first for a unit-length ray).
        public static void DrawRay(Vector3 origin, Vector3 direction, float duration = 0) => DrawRay(origin, direction, new Color(1, 1, 1, 1), duration);
        public static void DrawRay(Vector3 origin, Vector3 direction, Color color, float duration = 0)
        {
            // For example, origin (1,0,0) plus direction (0,2,0) draws to (1,2,0), a length of 2.
            Vector3 end = origin + direction;
            InternalCalls.Debug_DrawLine(ref origin, ref end, ref color, duration);
        }
    }
}
