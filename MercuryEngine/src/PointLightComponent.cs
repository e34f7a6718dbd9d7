/*
 * Gives scripts read-write access to a point light's color, intensity, range and shadow flag. Each
 * property forwards to the engine keyed by the entity ID, with nothing cached.
 */
namespace MercuryEngine
{
    public class PointLightComponent : Component
    {
        public Vector3 Color
        {
            // The engine fills color through an out parameter, and no value range is checked on
            // either side here.
            get { InternalCalls.PointLightComponent_GetColor(Entity.ID, out Vector3 v); return v; }
            set => InternalCalls.PointLightComponent_SetColor(Entity.ID, ref value);
        }

        public float Intensity
        {
            get => InternalCalls.PointLightComponent_GetIntensity(Entity.ID);
            set => InternalCalls.PointLightComponent_SetIntensity(Entity.ID, value);
        }

        public float Range
        {
            get => InternalCalls.PointLightComponent_GetRange(Entity.ID);
            set => InternalCalls.PointLightComponent_SetRange(Entity.ID, value);
        }

        public bool CastShadows
        {
            get => InternalCalls.PointLightComponent_GetCastShadows(Entity.ID);
            set => InternalCalls.PointLightComponent_SetCastShadows(Entity.ID, value);
        }
    }
}
