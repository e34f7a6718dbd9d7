/*
 * Exposes an entity's navigation agent to scripts. Each member forwards to the engine keyed by the
 * owning entity's ID, and no state is kept on the script side, so every read asks the engine
 * again.
 */
namespace MercuryEngine
{
    public class NavMeshAgentComponent : Component
    {
        public void SetDestination(Vector3 target)
        {
            InternalCalls.NavMeshAgentComponent_SetDestination(Entity.ID, ref target);
        }

        public Vector3 Destination
        {
            // This is the same engine call as SetDestination, and there is no getter to read the
            // target back.
            set => InternalCalls.NavMeshAgentComponent_SetDestination(Entity.ID, ref value);
        }

        public void Warp(Vector3 position)
        {
            InternalCalls.NavMeshAgentComponent_Warp(Entity.ID, ref position);
        }

        public Vector3 Velocity
        {
            get
            {
                // The engine fills velocity through an out parameter, and the getter returns it by
                // value.
                InternalCalls.NavMeshAgentComponent_GetVelocity(Entity.ID, out Vector3 velocity);
                return velocity;
            }
        }

        public float RemainingDistance
        {
            get => InternalCalls.NavMeshAgentComponent_GetRemainingDistance(Entity.ID);
        }

        public bool HasPath
        {
            get => InternalCalls.NavMeshAgentComponent_HasPath(Entity.ID);
        }

        public bool IsStopped
        {
            get => InternalCalls.NavMeshAgentComponent_IsStopped(Entity.ID);
            set => InternalCalls.NavMeshAgentComponent_SetStopped(Entity.ID, value);
        }

        public float Speed
        {
            // Write-only, so the current speed cannot be read back through this component.
            set => InternalCalls.NavMeshAgentComponent_SetSpeed(Entity.ID, value);
        }
    }
}
