/*
 * Exposes a camera's settings as properties that each call straight into native code with the
 * owning entity's ID. No value is held in C#, so every get is a fresh native read and every set
 * goes to the native component at once. Enum values cross the boundary as ints, and the texture
 * target as a raw 64-bit handle.
 */
namespace MercuryEngine
{
    public class CameraComponent : Component
    {
        /// <summary>
        /// Each accessor reads Entity.ID first, so the component must already have its Entity
        /// assigned; a null Entity throws before any native call is made.
        /// </summary>
        public bool IsPrimary
        {
            get
            {
                return InternalCalls.CameraComponent_GetPrimary(Entity.ID);
            }
            set
            {
                InternalCalls.CameraComponent_SetPrimary(Entity.ID, value);
            }
        }

        public bool IsFixedAspectRatio
        {
            get
            {
                return InternalCalls.CameraComponent_GetFixedAspectRatio(Entity.ID);
            }
            set
            {
                InternalCalls.CameraComponent_SetFixedAspectRatio(Entity.ID, value);
            }
        }

        public float OrthographicFar
        {
            get
            {
                return InternalCalls.CameraComponent_GetOrthographicFar(Entity.ID);
            }
            set
            {
                InternalCalls.CameraComponent_SetOrthographicFar(Entity.ID, value);
            }
        }

        public float OrthographicNear
        {
            get
            {
                return InternalCalls.CameraComponent_GetOrthographicNear(Entity.ID);
            }
            set
            {
                InternalCalls.CameraComponent_SetOrthographicNear(Entity.ID, value);
            }
        }

        public float OrthographicSize
        {
            get
            {
                return InternalCalls.CameraComponent_GetOrthographicSize(Entity.ID);
            }
            set
            {
                InternalCalls.CameraComponent_SetOrthographicSize(Entity.ID, value);
            }
        }

        public float PerspectiveFar
        {
            get
            {
                return InternalCalls.CameraComponent_GetPerspectiveFar(Entity.ID);
            }
            set
            {
                InternalCalls.CameraComponent_SetPerspectiveFar(Entity.ID, value);
            }
        }

        public float PerspectiveFOV
        {
            get
            {
                return InternalCalls.CameraComponent_GetPerspectiveFOV(Entity.ID);
            }
            set
            {
                InternalCalls.CameraComponent_SetPerspectiveFOV(Entity.ID, value);
            }
        }

        public float PerspectiveNear
        {
            get
            {
                return InternalCalls.CameraComponent_GetPerspectiveNear(Entity.ID);
            }
            set
            {
                InternalCalls.CameraComponent_SetPerspectiveNear(Entity.ID, value);
            }
        }

        /// <summary>
        /// The projection type crosses the native boundary as an int and is cast both ways; an int
        /// with no matching CameraProjectionType member still casts without error and yields an
        /// unnamed enum value.
        /// </summary>
        public CameraProjectionType ProjectionType
        {
            get
            {
                return (CameraProjectionType)InternalCalls.CameraComponent_GetProjectionType(Entity.ID);
            }
            set
            {
                InternalCalls.CameraComponent_SetProjectionType(Entity.ID, (int)value);
            }
        }

        /// <summary>
        /// The mask is forwarded as a raw uint with no validation here, so any bit pattern reaches
        /// the native camera unchanged.
        /// </summary>
        public uint CullingMask
        {
            get => InternalCalls.CameraComponent_GetCullingMask(Entity.ID);
            set => InternalCalls.CameraComponent_SetCullingMask(Entity.ID, value);
        }

        /// <summary>
        /// A raw ulong handle rather than a Texture; because AssetReference defines an implicit
        /// conversion to UInt64, a Texture can be assigned here directly, and a null Texture
        /// converts to 0.
        /// </summary>
        public ulong TargetTexture
        {
            get => InternalCalls.CameraComponent_GetTargetTexture(Entity.ID);
            set => InternalCalls.CameraComponent_SetTargetTexture(Entity.ID, value);
        }
    }
}
