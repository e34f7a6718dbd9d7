/*
 * Drives an entity's 2D rigid body through the engine. Body type, rotation lock, gravity scale,
 * position, velocity and angular velocity are properties, and force, impulse and torque are
 * methods. Nothing is stored here, so every read is an engine round trip, and a value read just
 * after a write shows whatever the engine reports.
 */
namespace MercuryEngine
{
    public class Rigidbody2DComponent : Component
    {
        public bool FixedRotation
        {
            get => InternalCalls.Rigidbody2DComponent_GetFixedRotation(Entity.ID);
            set => InternalCalls.Rigidbody2DComponent_SetFixedRotation(Entity.ID, value);
        }
        /// <summary>
        /// BodyType crosses the engine boundary as an int. The getter casts it straight back, so a
        /// value outside 0 to 2 becomes an unnamed Body_Type rather than an error.
        /// </summary>
        public enum Body_Type { Static = 0, Dynamic = 1, Kinematic = 2 };
        public Body_Type BodyType
        {
            get { return (Body_Type)InternalCalls.Rigidbody2DComponent_GetBodyType(Entity.ID); }
            set { InternalCalls.Rigidbody2DComponent_SetBodyType(Entity.ID, (int)value); }
        }

        /// <summary>
        /// The force is applied at worldPoint. wake is passed through to the engine and defaults to
        /// true.
        /// </summary>
        public void ApplyForce(Vector2 force, Vector2 worldPoint, bool wake = true)
        {
            InternalCalls.Rigidbody2DComponent_ApplyForce(Entity.ID, ref force, ref worldPoint, wake);
        }
        /// <summary>
        /// Without a point, this uses a separate engine call for force at the center.
        /// </summary>
        public void ApplyForce(Vector2 force, bool wake = true)
        {
            InternalCalls.Rigidbody2DComponent_ApplyForceAtCenter(Entity.ID, ref force, wake);
        }

        public void ApplyLinearImpulse(Vector2 impulse, Vector2 point, bool wake = true)
        {
            InternalCalls.Rigidbody2DComponent_ApplyLinearImpulse(Entity.ID, ref impulse, ref point, wake);
        }
        /// <summary>
        /// torque is taken as a double, while the other values here are floats.
        /// </summary>
        public void ApplyTorque(double torque, bool wake = true)
        {
            InternalCalls.Rigidbody2DComponent_ApplyTorque(Entity.ID, torque, wake);
        }
        public float GravityScale
        {
            get => InternalCalls.Rigidbody2DComponent_GetGravityScale(Entity.ID);
            set => InternalCalls.Rigidbody2DComponent_SetGravityScale(Entity.ID, value);
        }
        public Vector2 Position
        {
            get => InternalCalls.Rigidbody2DComponent_GetPosition(Entity.ID);
            // Position is returned by value, while Velocity's getter uses an out parameter.
            set => InternalCalls.Rigidbody2DComponent_SetPosition(Entity.ID, ref value);
        }
        public Vector2 Velocity
        {
            get { InternalCalls.Rigidbody2DComponent_GetVelocity(Entity.ID, out Vector2 value); return value; }
            set => InternalCalls.Rigidbody2DComponent_SetVelocity(Entity.ID, ref value);
        }
        public float AngularVelocity
        {
            get => InternalCalls.Rigidbody2DComponent_GetAngularVelocity(Entity.ID);
            set => InternalCalls.Rigidbody2DComponent_SetAngularVelocity(Entity.ID, value);
        }
    }
}
