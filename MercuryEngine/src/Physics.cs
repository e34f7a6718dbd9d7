/*
 * Runs 3D physics queries through the engine and turns the results into script types. Queries with
 * many results use two steps: the first call returns a count, then each item is fetched by index
 * from the engine's last result, so no other query may run between them. RaycastHit keeps only the
 * hit entity's ID, with 0 meaning no entity.
 */
namespace MercuryEngine
{
    public struct RaycastHit
    {
        internal ulong EntityID;
        public Vector3 Point;
        public Vector3 Normal;
        public float Distance;
        /// <summary>
        /// A new Entity wrapper is made on each read, and an ID of 0 gives null.
        /// </summary>
        public Entity Entity => EntityID != 0 ? new Entity(EntityID) : null;
    }

    public static class Physics
    {
        /// <summary>
        /// -1 has every bit set, so by default the mask lets all layers through.
        /// </summary>
        private const int AllLayers = -1;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit,
            float maxDistance = float.PositiveInfinity, int layerMask = AllLayers)
            => InternalCalls.Physics_Raycast(ref origin, ref direction, maxDistance, layerMask, out hit);

        public static bool Raycast(Vector3 origin, Vector3 direction,
            float maxDistance = float.PositiveInfinity, int layerMask = AllLayers)
        {
            // The hit data is thrown away; only whether anything was hit is returned.
            return InternalCalls.Physics_Raycast(ref origin, ref direction, maxDistance, layerMask, out RaycastHit hit);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction,
            float maxDistance = float.PositiveInfinity, int layerMask = AllLayers)
        {
            int count = InternalCalls.Physics_RaycastAll(ref origin, ref direction, maxDistance, layerMask);
            var hits = new RaycastHit[count];
            for (int i = 0; i < count; i++)
                hits[i] = InternalCalls.Physics_GetRayHit(i);
            return hits;
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit,
            float maxDistance = float.PositiveInfinity, int layerMask = AllLayers)
            => InternalCalls.Physics_SphereCast(ref origin, radius, ref direction, maxDistance, layerMask, out hit);

        public static Entity[] OverlapSphere(Vector3 center, float radius, int layerMask = AllLayers)
        {
            int count = InternalCalls.Physics_OverlapSphere(ref center, radius, layerMask);
            var entities = new Entity[count];
            for (int i = 0; i < count; i++)
                entities[i] = new Entity(InternalCalls.Physics_GetOverlap(i));
            return entities;
        }

        public static bool CheckSphere(Vector3 center, float radius, int layerMask = AllLayers)
            => InternalCalls.Physics_CheckSphere(ref center, radius, layerMask);

        public static bool Linecast(Vector3 a, Vector3 b, out RaycastHit hit, int layerMask = AllLayers)
        {
            // The segment b - a is passed unnormalized as the direction, with its length as the
            // max distance. For example, a=(0,0,0) and b=(0,3,4) cast along (0,3,4) for 5 units.
            Vector3 dir = b - a;
            return InternalCalls.Physics_Raycast(ref a, ref dir, dir.Length, layerMask, out hit);
        }
    }
}
