/*
 * Wraps a UI canvas's render mode, scaling and ordering settings as pass-through properties over
 * native calls keyed by the owning entity's ID. Enums are converted to int, and the Vector2
 * resolution travels through out and ref parameters.
 */
namespace MercuryEngine
{
    public class CanvasComponent : Component
    {
        /// <summary>
        /// RenderMode and ScaleMode cross as ints; the casts do not check that the native value
        /// names a defined enum member.
        /// </summary>
        public CanvasRenderMode RenderMode
        {
            get => (CanvasRenderMode)InternalCalls.CanvasComponent_GetRenderMode(Entity.ID);
            set => InternalCalls.CanvasComponent_SetRenderMode(Entity.ID, (int)value);
        }

        public CanvasScaleMode ScaleMode
        {
            get => (CanvasScaleMode)InternalCalls.CanvasComponent_GetScaleMode(Entity.ID);
            set => InternalCalls.CanvasComponent_SetScaleMode(Entity.ID, (int)value);
        }

        public int SortOrder
        {
            get => InternalCalls.CanvasComponent_GetSortOrder(Entity.ID);
            set => InternalCalls.CanvasComponent_SetSortOrder(Entity.ID, value);
        }

        /// <summary>
        /// The getter fills a local through the native out parameter and returns it, so changing
        /// the returned Vector2 changes nothing until it is assigned back through the setter.
        /// </summary>
        public Vector2 ReferenceResolution
        {
            get
            {
                InternalCalls.CanvasComponent_GetReferenceResolution(Entity.ID, out Vector2 size);
                return size;
            }
            set => InternalCalls.CanvasComponent_SetReferenceResolution(Entity.ID, ref value);
        }

        public float MatchWidthOrHeight
        {
            get => InternalCalls.CanvasComponent_GetMatchWidthOrHeight(Entity.ID);
            set => InternalCalls.CanvasComponent_SetMatchWidthOrHeight(Entity.ID, value);
        }

        public float ScaleFactor
        {
            get => InternalCalls.CanvasComponent_GetScaleFactor(Entity.ID);
            set => InternalCalls.CanvasComponent_SetScaleFactor(Entity.ID, value);
        }

        public float PlaneDistance
        {
            get => InternalCalls.CanvasComponent_GetPlaneDistance(Entity.ID);
            set => InternalCalls.CanvasComponent_SetPlaneDistance(Entity.ID, value);
        }
    }
}
