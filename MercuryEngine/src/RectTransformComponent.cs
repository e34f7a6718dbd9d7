/*
 * Exposes a UI element's layout as properties that read and write the engine by entity ID:
 * anchored position, size delta, rotation, anchors, pivot and visibility. Anchored position and
 * size delta come back through out parameters, while anchors and pivot are returned directly.
 * RectSize has no setter.
 */
namespace MercuryEngine
{
    public class RectTransformComponent : Component
    {
        public Vector2 AnchoredPosition
        {
            // Each get is a fresh engine call, so reading several properties in one frame makes
            // several calls.
            get { InternalCalls.RectTransformComponent_GetAnchoredPosition(Entity.ID, out Vector2 v); return v; }
            set => InternalCalls.RectTransformComponent_SetAnchoredPosition(Entity.ID, ref value);
        }

        public Vector2 SizeDelta
        {
            get { InternalCalls.RectTransformComponent_GetSizeDelta(Entity.ID, out Vector2 v); return v; }
            set => InternalCalls.RectTransformComponent_SetSizeDelta(Entity.ID, ref value);
        }

        public float Rotation
        {
            get => InternalCalls.RectTransformComponent_GetRotation(Entity.ID);
            set => InternalCalls.RectTransformComponent_SetRotation(Entity.ID, value);
        }

        public Vector2 AnchorMin
        {
            get => InternalCalls.RectTransformComponent_GetAnchorMin(Entity.ID);
            set => InternalCalls.RectTransformComponent_SetAnchorMin(Entity.ID, value);
        }

        public Vector2 AnchorMax
        {
            get => InternalCalls.RectTransformComponent_GetAnchorMax(Entity.ID);
            set => InternalCalls.RectTransformComponent_SetAnchorMax(Entity.ID, value);
        }

        public Vector2 Pivot
        {
            get => InternalCalls.RectTransformComponent_GetPivot(Entity.ID);
            set => InternalCalls.RectTransformComponent_SetPivot(Entity.ID, value);
        }

        public bool Visible
        {
            get => InternalCalls.RectTransformComponent_GetVisible(Entity.ID);
            set => InternalCalls.RectTransformComponent_SetVisible(Entity.ID, value);
        }

        /// <summary>
        /// Read-only value from the engine, unlike SizeDelta, which can be written.
        /// </summary>
        public Vector2 RectSize => InternalCalls.RectTransformComponent_GetRectSize(Entity.ID);
    }
}
