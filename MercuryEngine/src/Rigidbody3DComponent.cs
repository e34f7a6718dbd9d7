/*
 * Drives an entity's 3D rigid body through the engine, using the same body-type enum as the 2D
 * component. Velocity and angular velocity come back through out parameters. Force, impulse and
 * position moves take a single vector, with no wake flag or application point, unlike the 2D
 * methods.
 */
namespace MercuryEngine
{
    public class Rigidbody3DComponent : Component
    {
        /// <summary>
        /// As in 2D, the int from the engine is cast unchecked, so an unknown value becomes an
        /// unnamed Body_Type.
        /// </summary>
        public enum Body_Type { Static = 0, Dynamic = 1, Kinematic = 2 }
        public Body_Type BodyType
        {
            get => (Body_Type)InternalCalls.Rigidbody3DComponent_GetBodyType(Entity.ID);
            set => InternalCalls.Rigidbody3DComponent_SetBodyType(Entity.ID, (int)value);
        }
        public bool FixedRotation
        {
            get => InternalCalls.Rigidbody3DComponent_GetFixedRotation(Entity.ID);
            set => InternalCalls.Rigidbody3DComponent_SetFixedRotation(Entity.ID, value);
        }
        public float GravityScale
        {
            get => InternalCalls.Rigidbody3DComponent_GetGravityScale(Entity.ID);
            set => InternalCalls.Rigidbody3DComponent_SetGravityScale(Entity.ID, value);
        }
        public Vector3 Velocity
        {
            get { InternalCalls.Rigidbody3DComponent_GetVelocity(Entity.ID, out Vector3 v); return v; }
            set => InternalCalls.Rigidbody3DComponent_SetVelocity(Entity.ID, ref value);
        }
        public Vector3 AngularVelocity
        {
            get { InternalCalls.Rigidbody3DComponent_GetAngularVelocity(Entity.ID, out Vector3 v); return v; }
            set => InternalCalls.Rigidbody3DComponent_SetAngularVelocity(Entity.ID, ref value);
        }
        public void AddForce(Vector3 force)
        {
            InternalCalls.Rigidbody3DComponent_AddForce(Entity.ID, ref force);
        }
        public void AddImpulse(Vector3 impulse)
        {
            InternalCalls.Rigidbody3DComponent_AddImpulse(Entity.ID, ref impulse);
        }
        /// <summary>
        /// The target position goes to the engine as is; this method does not interpolate it.
        /// </summary>
        public void MovePosition(Vector3 position)
        {
            InternalCalls.Rigidbody3DComponent_MovePosition(Entity.ID, ref position);
        }
    }
}
