/*
 * Exposes 2D box and circle collider settings as properties over native calls keyed by the owning
 * entity's ID. The two classes share the trigger flag, the offset and the material values
 * (density, friction, restitution and its threshold), and differ only in shape: the box has a
 * Vector2 Size, the circle a float Radius. No value is kept in C#, so each get reads native state
 * and each set writes it at once.
 */
namespace MercuryEngine
{
    /// <summary>2D box collider. Offset/Size are local-space, in world units.</summary>
    public class BoxCollider2DComponent : Component
    {
        public bool IsTrigger
        {
            get => InternalCalls.BoxCollider2DComponent_GetIsTrigger(Entity.ID);
            set => InternalCalls.BoxCollider2DComponent_SetIsTrigger(Entity.ID, value);
        }

        public Vector2 Offset
        {
            get
            {
                // Unlike the out-based getters elsewhere, these getters pass the local by ref,
                // which the language only allows once the variable is assigned, hence the
                // initialization before the call.
                Vector2 offset = new Vector2();
                InternalCalls.BoxCollider2DComponent_GetOffset(Entity.ID, ref offset);
                return offset;
            }
            set => InternalCalls.BoxCollider2DComponent_SetOffset(Entity.ID, ref value);
        }

        public Vector2 Size
        {
            get
            {
                // Vector2.Zero plays the same role here as new Vector2() does in Offset: it gives
                // the ref argument an assigned value before the native call fills it.
                Vector2 size = Vector2.Zero;
                InternalCalls.BoxCollider2DComponent_GetSize(Entity.ID, ref size);
                return size;
            }
            set => InternalCalls.BoxCollider2DComponent_SetSize(Entity.ID, ref value);
        }

        /// <summary>
        /// Density, Friction, Restitution and RestitutionThreshold pass straight through with no
        /// range check here, so any float, including negatives or NaN, reaches the native collider
        /// unchanged.
        /// </summary>
        public float Density
        {
            get => InternalCalls.BoxCollider2DComponent_GetDensity(Entity.ID);
            set => InternalCalls.BoxCollider2DComponent_SetDensity(Entity.ID, value);
        }

        public float Friction
        {
            get => InternalCalls.BoxCollider2DComponent_GetFriction(Entity.ID);
            set => InternalCalls.BoxCollider2DComponent_SetFriction(Entity.ID, value);
        }

        public float Restitution
        {
            get => InternalCalls.BoxCollider2DComponent_GetRestitution(Entity.ID);
            set => InternalCalls.BoxCollider2DComponent_SetRestitution(Entity.ID, value);
        }

        public float RestitutionThreshold
        {
            get => InternalCalls.BoxCollider2DComponent_GetRestitutionThreshold(Entity.ID);
            set => InternalCalls.BoxCollider2DComponent_SetRestitutionThreshold(Entity.ID, value);
        }
    }

    /// <summary>2D circle collider. Offset/Radius are local-space, in world units.</summary>
    public class CircleCollider2DComponent : Component
    {
        /// <summary>
        /// Every circle property calls circle-specific native entry points, separate from those the
        /// box collider uses.
        /// </summary>
        public bool IsTrigger
        {
            get => InternalCalls.CircleCollider2DComponent_GetIsTrigger(Entity.ID);
            set => InternalCalls.CircleCollider2DComponent_SetIsTrigger(Entity.ID, value);
        }

        public Vector2 Offset
        {
            get
            {
                // Same ref pattern as the box Offset getter: the local is initialized so it can be
                // passed by ref.
                Vector2 offset = new Vector2();
                InternalCalls.CircleCollider2DComponent_GetOffset(Entity.ID, ref offset);
                return offset;
            }
            set => InternalCalls.CircleCollider2DComponent_SetOffset(Entity.ID, ref value);
        }

        /// <summary>
        /// Radius is a single float rather than a Vector2 size, and nothing here stops a zero or
        /// negative value.
        /// </summary>
        public float Radius
        {
            get => InternalCalls.CircleCollider2DComponent_GetRadius(Entity.ID);
            set => InternalCalls.CircleCollider2DComponent_SetRadius(Entity.ID, value);
        }

        public float Density
        {
            get => InternalCalls.CircleCollider2DComponent_GetDensity(Entity.ID);
            set => InternalCalls.CircleCollider2DComponent_SetDensity(Entity.ID, value);
        }

        public float Friction
        {
            get => InternalCalls.CircleCollider2DComponent_GetFriction(Entity.ID);
            set => InternalCalls.CircleCollider2DComponent_SetFriction(Entity.ID, value);
        }

        public float Restitution
        {
            get => InternalCalls.CircleCollider2DComponent_GetRestitution(Entity.ID);
            set => InternalCalls.CircleCollider2DComponent_SetRestitution(Entity.ID, value);
        }

        public float RestitutionThreshold
        {
            get => InternalCalls.CircleCollider2DComponent_GetRestitutionThreshold(Entity.ID);
            set => InternalCalls.CircleCollider2DComponent_SetRestitutionThreshold(Entity.ID, value);
        }
    }
}
