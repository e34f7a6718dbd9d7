/*
 * Edits and queries a tilemap's cells by grid coordinate through InternalCalls.
 */
namespace MercuryEngine
{
	public class TilemapComponent : Component
	{
		public void SetTile(int x, int y, int paletteIndex) {
			InternalCalls.TilemapComponent_SetTile(Entity.ID, x, y, paletteIndex);
		}

		public int GetTile(int x, int y) {
			return InternalCalls.TilemapComponent_GetTile(Entity.ID, x, y);
		}

		public bool HasTile(int x, int y) {
			// Any negative result from GetTile counts as no tile, so index 0 counts as present.
			return GetTile(x, y) >= 0;
		}

		public void Clear() {
			InternalCalls.TilemapComponent_Clear(Entity.ID);
		}
	}
}
