/*
 * Sets how a UI element fits its content on each axis. UIFitMode values cross to the engine as
 * ints and are cast back on read.
 */
namespace MercuryEngine
{
	public class UIContentSizeFitterComponent : Component
	{
		public UIFitMode HorizontalFit
		{
			get => (UIFitMode)InternalCalls.UIContentSizeFitterComponent_GetHorizontalFit(Entity.ID);
			set => InternalCalls.UIContentSizeFitterComponent_SetHorizontalFit(Entity.ID, (int)value);
		}

		public UIFitMode VerticalFit
		{
			get => (UIFitMode)InternalCalls.UIContentSizeFitterComponent_GetVerticalFit(Entity.ID);
			set => InternalCalls.UIContentSizeFitterComponent_SetVerticalFit(Entity.ID, (int)value);
		}
	}
}
