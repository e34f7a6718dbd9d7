/*
 * Gives scripts a 3D character controller's velocity and grounded state through native calls keyed
 * by the owning entity's ID.
 */
namespace MercuryEngine
{
    // Runtime character controller (3D)
    public class CharacterController3DComponent : Component
    {
        public Vector3 Velocity
        {
            get
            {
                InternalCalls.CharacterController3DComponent_GetVelocity(Entity.ID, out Vector3 velocity);
                return velocity;
            }
            set => InternalCalls.CharacterController3DComponent_SetVelocity(Entity.ID, ref value);
        }

        public bool IsGrounded => InternalCalls.CharacterController3DComponent_IsGrounded(Entity.ID);

        /// <summary>
        /// Move calls the same native setter as the Velocity property, so Move(v) and Velocity = v
        /// have the same effect.
        /// </summary>
        public void Move(Vector3 velocity) => InternalCalls.CharacterController3DComponent_SetVelocity(Entity.ID, ref velocity);
    }
}
