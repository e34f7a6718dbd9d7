/*
 * Gives read-write access to a spot light's color, intensity, range, cone angles and shadow flag.
 * It follows the same pattern as the point light: every property is a round trip to the engine
 * keyed by the entity ID, and nothing is cached.
 */
namespace MercuryEngine
{
    public class SpotLightComponent : Component
    {
        public Vector3 Color
        {
            // The engine fills color through an out parameter, and no value range is checked here.
            get { InternalCalls.SpotLightComponent_GetColor(Entity.ID, out Vector3 v); return v; }
            set => InternalCalls.SpotLightComponent_SetColor(Entity.ID, ref value);
        }

        public float Intensity
        {
            get => InternalCalls.SpotLightComponent_GetIntensity(Entity.ID);
            set => InternalCalls.SpotLightComponent_SetIntensity(Entity.ID, value);
        }

        public float Range
        {
            get => InternalCalls.SpotLightComponent_GetRange(Entity.ID);
            set => InternalCalls.SpotLightComponent_SetRange(Entity.ID, value);
        }

        /// <summary>
        /// The inner and outer angles are set separately. Nothing here keeps InnerAngle at or below
        /// OuterAngle or fixes their units.
        /// </summary>
        public float InnerAngle
        {
            get => InternalCalls.SpotLightComponent_GetInnerAngle(Entity.ID);
            set => InternalCalls.SpotLightComponent_SetInnerAngle(Entity.ID, value);
        }

        public float OuterAngle
        {
            get => InternalCalls.SpotLightComponent_GetOuterAngle(Entity.ID);
            set => InternalCalls.SpotLightComponent_SetOuterAngle(Entity.ID, value);
        }

        public bool CastShadows
        {
            get => InternalCalls.SpotLightComponent_GetCastShadows(Entity.ID);
            set => InternalCalls.SpotLightComponent_SetCastShadows(Entity.ID, value);
        }
    }
}
