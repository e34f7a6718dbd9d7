/*
 * Configures a scroll rect's sensitivity, the axes it scrolls on, and the entities used as its
 * content and scrollbars. Linked entities are stored engine-side as IDs, with 0 meaning none in
 * both directions.
 */
namespace MercuryEngine
{
	public class UIScrollRectComponent : Component
	{
		public float ScrollSensitivity
		{
			get => InternalCalls.UIScrollRectComponent_GetScrollSensitivity(Entity.ID);
			set => InternalCalls.UIScrollRectComponent_SetScrollSensitivity(Entity.ID, value);
		}

		public bool Horizontal
		{
			get => InternalCalls.UIScrollRectComponent_GetHorizontal(Entity.ID);
			set => InternalCalls.UIScrollRectComponent_SetHorizontal(Entity.ID, value);
		}

		public bool Vertical
		{
			get => InternalCalls.UIScrollRectComponent_GetVertical(Entity.ID);
			set => InternalCalls.UIScrollRectComponent_SetVertical(Entity.ID, value);
		}

		public Entity Content
		{
			// Each get wraps the stored ID in a new Entity, so two reads return different objects
			// for the same entity; ID 0 reads back as null.
			get { ulong id = InternalCalls.UIScrollRectComponent_GetContent(Entity.ID); return id != 0 ? new Entity(id) : null; }
			// Assigning null clears the link by sending ID 0.
			set => InternalCalls.UIScrollRectComponent_SetContent(Entity.ID, value != null ? value.ID : 0UL);
		}

		public Entity HorizontalScrollbar
		{
			get { ulong id = InternalCalls.UIScrollRectComponent_GetHorizontalScrollbar(Entity.ID); return id != 0 ? new Entity(id) : null; }
			set => InternalCalls.UIScrollRectComponent_SetHorizontalScrollbar(Entity.ID, value != null ? value.ID : 0UL);
		}

		public Entity VerticalScrollbar
		{
			get { ulong id = InternalCalls.UIScrollRectComponent_GetVerticalScrollbar(Entity.ID); return id != 0 ? new Entity(id) : null; }
			set => InternalCalls.UIScrollRectComponent_SetVerticalScrollbar(Entity.ID, value != null ? value.ID : 0UL);
		}
	}
}
