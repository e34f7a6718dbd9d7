/*
 * Reads and writes a UI image's tint color, fill amount and texture ID through InternalCalls for
 * the owning entity.
 */
namespace MercuryEngine
{
	public class UIImageComponent : Component
	{
		public Color Color
		{
			// The color is returned through an out parameter.
			get { InternalCalls.UIImageComponent_GetColor(Entity.ID, out var c); return c; }
			set => InternalCalls.UIImageComponent_SetColor(Entity.ID, ref value);
		}

		public float FillAmount
		{
			get => InternalCalls.UIImageComponent_GetFillAmount(Entity.ID);
			set => InternalCalls.UIImageComponent_SetFillAmount(Entity.ID, value);
		}

		public ulong Texture
		{
			get => InternalCalls.UIImageComponent_GetTexture(Entity.ID);
			set => InternalCalls.UIImageComponent_SetTexture(Entity.ID, value);
		}
	}
}
