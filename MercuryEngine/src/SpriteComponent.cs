/*
 * Forwards a sprite's texture ID, UV rectangle, sorting order, tint color and tiling factor to
 * engine-side state for the owning entity.
 */
namespace MercuryEngine
{
	public class SpriteComponent : Component
	{
		public ulong Texture
		{
			get => InternalCalls.SpriteComponent_GetTexture(Entity.ID);
			set => InternalCalls.SpriteComponent_SetTexture(Entity.ID, value);
		}

		/// <summary>
		/// Takes an asset reference instead of a raw ID; a null reference is sent as ID 0.
		/// </summary>
		public void SetTexture(AssetReference texture) => InternalCalls.SpriteComponent_SetTexture(Entity.ID, texture?.GetID() ?? 0);

		public Vector4 UVRect
		{
			get => InternalCalls.SpriteComponent_GetUVRect(Entity.ID);
			set => InternalCalls.SpriteComponent_SetUVRect(Entity.ID, ref value);
		}

		public int SortingOrder
		{
			get => InternalCalls.SpriteComponent_GetSortingOrder(Entity.ID);
			set => InternalCalls.SpriteComponent_SetSortingOrder(Entity.ID, value);
		}

		public Color Color
		{
			// The color comes back through an out parameter, not a return value.
			get { InternalCalls.SpriteComponent_GetColor(Entity.ID, out var c); return c; }
			set { InternalCalls.SpriteComponent_SetColor(Entity.ID, ref value); }
		}

		public float TilingFactor
		{
			get { return InternalCalls.SpriteComponent_GetTilingFactor(Entity.ID); }
			set { InternalCalls.SpriteComponent_SetTilingFactor(Entity.ID, value); }
		}
	}
}
