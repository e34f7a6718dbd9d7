/*
 * Wraps the engine's navigation queries. CalculatePath first asks the engine for the corner count
 * of a new path, then reads each corner by index, so nothing may replace that path before the loop
 * ends.
 */
namespace MercuryEngine
{
    public static class NavMesh
    {
        public static Vector3[] CalculatePath(Vector3 start, Vector3 end)
        {
            int count = InternalCalls.NavMesh_CalculatePath(ref start, ref end);
            var corners = new Vector3[count];
            for (int i = 0; i < count; i++)
                corners[i] = InternalCalls.NavMesh_GetPathCorner(i);
            return corners;
        }

        public static bool SamplePosition(Vector3 pos, float maxDistance, out Vector3 point)
            => InternalCalls.NavMesh_SamplePosition(ref pos, maxDistance, out point);
    }
}
