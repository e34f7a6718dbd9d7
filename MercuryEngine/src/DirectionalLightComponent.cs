/*
 * Forwards a directional light's color, intensity and shadow flag to and from the native light of
 * the owning entity.
 */
namespace MercuryEngine
{
    public class DirectionalLightComponent : Component
    {
        /// <summary>
        /// Color is a Vector3 here, not the Color type that CircleComponent uses, so it carries
        /// three components and no alpha; it is read through an out parameter and written by ref.
        /// </summary>
        public Vector3 Color
        {
            get
            {
                InternalCalls.DirectionalLightComponent_GetColor(Entity.ID, out Vector3 color);
                return color;
            }
            set
            {
                InternalCalls.DirectionalLightComponent_SetColor(Entity.ID, ref value);
            }
        }
        public float Intensity
        {
            get => InternalCalls.DirectionalLightComponent_GetIntensity(Entity.ID);
            set => InternalCalls.DirectionalLightComponent_SetIntensity(Entity.ID, value);
        }
        public bool CastShadows
        {
            get => InternalCalls.DirectionalLightComponent_GetCastShadows(Entity.ID);
            set => InternalCalls.DirectionalLightComponent_SetCastShadows(Entity.ID, value);
        }
    }
}
