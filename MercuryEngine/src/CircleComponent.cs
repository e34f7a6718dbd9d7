/*
 * Reads and writes a circle shape's color, fade and thickness on the native side, keyed by the
 * owning entity's ID.
 */
namespace MercuryEngine
{
    public class CircleComponent : Component
    {
        /// <summary>
        /// Color is returned through an out parameter and sent by ref; an edited copy only takes
        /// effect once assigned back.
        /// </summary>
        public Color Color
        {
            get
            {
                InternalCalls.CircleComponent_GetColor(Entity.ID, out Color color);
                return color;
            }

            set => InternalCalls.CircleComponent_SetColor(Entity.ID, ref value);
        }

        public float Fade
        {
            get => InternalCalls.CircleComponent_GetFade(Entity.ID);
            set => InternalCalls.CircleComponent_SetFade(Entity.ID, value);
        }

        public float Thickness
        {
            get => InternalCalls.CircleComponent_GetThickness(Entity.ID);
            set => InternalCalls.CircleComponent_SetThickness(Entity.ID, value);
        }
    }
}
