/*
 * Holds a UI element's layout hints: an IgnoreLayout flag plus minimum, preferred and flexible
 * sizes for each axis. Each property reads or writes engine-side state by entity ID with no checks
 * here. This class does not enforce any ordering, such as a minimum no larger than the preferred
 * size.
 */
namespace MercuryEngine
{
	public class UILayoutElementComponent : Component
	{
		public bool IgnoreLayout
		{
			get => InternalCalls.UILayoutElementComponent_GetIgnoreLayout(Entity.ID);
			set => InternalCalls.UILayoutElementComponent_SetIgnoreLayout(Entity.ID, value);
		}

		/// <summary>
		/// Width and height are separate properties with separate engine calls, so setting a full
		/// size takes two assignments.
		/// </summary>
		public float MinWidth
		{
			get => InternalCalls.UILayoutElementComponent_GetMinWidth(Entity.ID);
			set => InternalCalls.UILayoutElementComponent_SetMinWidth(Entity.ID, value);
		}

		public float MinHeight
		{
			get => InternalCalls.UILayoutElementComponent_GetMinHeight(Entity.ID);
			set => InternalCalls.UILayoutElementComponent_SetMinHeight(Entity.ID, value);
		}

		public float PreferredWidth
		{
			get => InternalCalls.UILayoutElementComponent_GetPreferredWidth(Entity.ID);
			set => InternalCalls.UILayoutElementComponent_SetPreferredWidth(Entity.ID, value);
		}

		public float PreferredHeight
		{
			get => InternalCalls.UILayoutElementComponent_GetPreferredHeight(Entity.ID);
			set => InternalCalls.UILayoutElementComponent_SetPreferredHeight(Entity.ID, value);
		}

		public float FlexibleWidth
		{
			get => InternalCalls.UILayoutElementComponent_GetFlexibleWidth(Entity.ID);
			set => InternalCalls.UILayoutElementComponent_SetFlexibleWidth(Entity.ID, value);
		}

		public float FlexibleHeight
		{
			get => InternalCalls.UILayoutElementComponent_GetFlexibleHeight(Entity.ID);
			set => InternalCalls.UILayoutElementComponent_SetFlexibleHeight(Entity.ID, value);
		}
	}
}
