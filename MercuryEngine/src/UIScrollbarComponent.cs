/*
 * Exposes a scrollbar's value and size, read and written through InternalCalls for the owning
 * entity.
 */
namespace MercuryEngine
{
	public class UIScrollbarComponent : Component
	{
		public float Value
		{
			get => InternalCalls.UIScrollbarComponent_GetValue(Entity.ID);
			set => InternalCalls.UIScrollbarComponent_SetValue(Entity.ID, value);
		}

		public float Size
		{
			get => InternalCalls.UIScrollbarComponent_GetSize(Entity.ID);
			set => InternalCalls.UIScrollbarComponent_SetSize(Entity.ID, value);
		}
	}
}
