/*
 * Gives 2D physics queries the same shape as the 3D ones: overlaps are fetched by index after a
 * count call, and an all-bits -1 mask lets every layer through. hitTriggers defaults to true, so
 * trigger colliders are reported unless a caller turns them off. Gravity is one shared engine
 * value, not a setting of a single body.
 */
namespace MercuryEngine
{
    public struct RaycastHit2D
    {
        internal ulong EntityID;
        public Vector2 Point;
        public Vector2 Normal;
        public float Distance;
        public Entity Entity => EntityID != 0 ? new Entity(EntityID) : null;
    }

    public static class Physics2D
    {
        private const int AllLayers = -1;

        public static Vector2 Gravity
        {
            get => InternalCalls.Physics2D_GetGravity();
            // The setter writes straight through to the engine, so a change affects every later
            // simulation step.
            set => InternalCalls.Physics2D_SetGravity(ref value);
        }

        public static bool Raycast(Vector2 origin, Vector2 direction, out RaycastHit2D hit,
            float distance = float.PositiveInfinity, int layerMask = AllLayers, bool hitTriggers = true)
            => InternalCalls.Physics2D_Raycast(ref origin, ref direction, distance, layerMask, hitTriggers, out hit);

        public static bool Raycast(Vector2 origin, Vector2 direction,
            float distance = float.PositiveInfinity, int layerMask = AllLayers, bool hitTriggers = true)
        {
            // The out hit is thrown away; only the boolean result is returned.
            return InternalCalls.Physics2D_Raycast(ref origin, ref direction, distance, layerMask, hitTriggers, out RaycastHit2D hit);
        }

        public static Entity[] OverlapCircle(Vector2 point, float radius, int layerMask = AllLayers, bool hitTriggers = true)
        {
            // The count and the fetch loop must run back to back, because GetOverlap reads from
            // this call's result by index.
            int count = InternalCalls.Physics2D_OverlapCircle(ref point, radius, layerMask, hitTriggers);
            var entities = new Entity[count];
            for (int i = 0; i < count; i++)
                entities[i] = new Entity(InternalCalls.Physics2D_GetOverlap(i));
            return entities;
        }

        // Point overlap is a tiny circle query.
        public static bool OverlapPoint(Vector2 point, int layerMask = AllLayers, bool hitTriggers = true)
            => InternalCalls.Physics2D_OverlapCircle(ref point, 0.001f, layerMask, hitTriggers) > 0;
    }
}
