/*
 * Script view of an entity's line renderer. Every member reads or writes the engine through the
 * owning Entity's ID, so nothing is cached here. The two widths travel together as one Vector2,
 * with X the start width and Y the end width.
 */
using System.Runtime.CompilerServices;

namespace MercuryEngine
{
    public class LineRendererComponent : Component
    {
        public int PositionCount => InternalCalls.LineRendererComponent_GetPositionCount(Entity.ID);

        public Vector3 GetPosition(int index) => InternalCalls.LineRendererComponent_GetPosition(Entity.ID, index);
        public void SetPosition(int index, Vector3 position) => InternalCalls.LineRendererComponent_SetPosition(Entity.ID, index, position);

        /// <summary>
        /// A null array is sent as an empty one.
        /// </summary>
        public void SetPositions(Vector3[] positions) => InternalCalls.LineRendererComponent_SetPositions(Entity.ID, positions ?? new Vector3[0]);

        /// <summary>
        /// Asks for the count once, then makes one native call per point.
        /// </summary>
        public Vector3[] GetPositions()
        {
            int count = PositionCount;
            Vector3[] result = new Vector3[count];
            for (int i = 0; i < count; i++)
                result[i] = GetPosition(i);
            return result;
        }

        public float StartWidth
        {
            get => InternalCalls.LineRendererComponent_GetWidths(Entity.ID).X;
            // Reads the pair, replaces only X and writes it back, so the end width is kept.
            // EndWidth does the same with Y.
            set { var w = InternalCalls.LineRendererComponent_GetWidths(Entity.ID); w.X = value; InternalCalls.LineRendererComponent_SetWidths(Entity.ID, w); }
        }

        public float EndWidth
        {
            get => InternalCalls.LineRendererComponent_GetWidths(Entity.ID).Y;
            set { var w = InternalCalls.LineRendererComponent_GetWidths(Entity.ID); w.Y = value; InternalCalls.LineRendererComponent_SetWidths(Entity.ID, w); }
        }

        public float Width
        {
            // Write-only: sets the start and end widths to the same value in one call.
            set => InternalCalls.LineRendererComponent_SetWidths(Entity.ID, new Vector2(value, value));
        }

        public Color StartColor
        {
            get => InternalCalls.LineRendererComponent_GetStartColor(Entity.ID);
            set => InternalCalls.LineRendererComponent_SetStartColor(Entity.ID, value);
        }

        public Color EndColor
        {
            get => InternalCalls.LineRendererComponent_GetEndColor(Entity.ID);
            set => InternalCalls.LineRendererComponent_SetEndColor(Entity.ID, value);
        }

        public Color Color
        {
            // Write-only: makes two native calls, setting the start color and then the end color
            // to the same value.
            set { StartColor = value; EndColor = value; }
        }

        public bool Loop
        {
            get => InternalCalls.LineRendererComponent_GetLoop(Entity.ID);
            set => InternalCalls.LineRendererComponent_SetLoop(Entity.ID, value);
        }

        public bool UseWorldSpace
        {
            get => InternalCalls.LineRendererComponent_GetUseWorldSpace(Entity.ID);
            set => InternalCalls.LineRendererComponent_SetUseWorldSpace(Entity.ID, value);
        }
    }
}
