/*
 * Configures how a UI layout group arranges its children: layout type, spacing, cell size and
 * column count, alignment, padding on four sides, and whether it controls or force-expands child
 * width and height. Every property passes straight through to InternalCalls by Entity.ID. The
 * enum-typed properties, LayoutType and ChildAlignment, cross to the engine as ints. Nothing is
 * cached, so each read returns the engine's current value.
 */
namespace MercuryEngine
{
	public class UILayoutGroupComponent : Component
	{
		public UILayoutType LayoutType
		{
			// LayoutType is sent as an int and cast back on read, so the engine and UILayoutType
			// must agree on numeric values.
			get => (UILayoutType)InternalCalls.UILayoutGroupComponent_GetLayoutType(Entity.ID);
			set => InternalCalls.UILayoutGroupComponent_SetLayoutType(Entity.ID, (int)value);
		}

		public float Spacing
		{
			get => InternalCalls.UILayoutGroupComponent_GetSpacing(Entity.ID);
			set => InternalCalls.UILayoutGroupComponent_SetSpacing(Entity.ID, value);
		}

		// Vertical spacing, set separately from Spacing.
		public float SpacingY
		{
			get => InternalCalls.UILayoutGroupComponent_GetSpacingY(Entity.ID);
			set => InternalCalls.UILayoutGroupComponent_SetSpacingY(Entity.ID, value);
		}

		public Vector2 CellSize
		{
			// CellSize is read through an out parameter and written through a ref; the setter
			// passes its local copy of value.
			get { InternalCalls.UILayoutGroupComponent_GetCellSize(Entity.ID, out var v); return v; }
			set => InternalCalls.UILayoutGroupComponent_SetCellSize(Entity.ID, ref value);
		}

		public int GridColumns
		{
			// The column count is passed through without range checks, so zero or negative values
			// reach the engine unchanged.
			get => InternalCalls.UILayoutGroupComponent_GetGridColumns(Entity.ID);
			set => InternalCalls.UILayoutGroupComponent_SetGridColumns(Entity.ID, value);
		}

		public UIChildAlignment ChildAlignment
		{
			get => (UIChildAlignment)InternalCalls.UILayoutGroupComponent_GetChildAlignment(Entity.ID);
			set => InternalCalls.UILayoutGroupComponent_SetChildAlignment(Entity.ID, (int)value);
		}

		public float PaddingLeft
		{
			// Each of the four paddings is a separate float with its own engine call.
			get => InternalCalls.UILayoutGroupComponent_GetPaddingLeft(Entity.ID);
			set => InternalCalls.UILayoutGroupComponent_SetPaddingLeft(Entity.ID, value);
		}

		public float PaddingRight
		{
			get => InternalCalls.UILayoutGroupComponent_GetPaddingRight(Entity.ID);
			set => InternalCalls.UILayoutGroupComponent_SetPaddingRight(Entity.ID, value);
		}

		public float PaddingTop
		{
			get => InternalCalls.UILayoutGroupComponent_GetPaddingTop(Entity.ID);
			set => InternalCalls.UILayoutGroupComponent_SetPaddingTop(Entity.ID, value);
		}

		public float PaddingBottom
		{
			get => InternalCalls.UILayoutGroupComponent_GetPaddingBottom(Entity.ID);
			set => InternalCalls.UILayoutGroupComponent_SetPaddingBottom(Entity.ID, value);
		}

		// Overriding - when on, the group assigns the child's width.
		public bool ControlChildWidth
		{
			get => InternalCalls.UILayoutGroupComponent_GetControlChildWidth(Entity.ID);
			set => InternalCalls.UILayoutGroupComponent_SetControlChildWidth(Entity.ID, value);
		}

		public bool ControlChildHeight
		{
			// Height control is independent of ControlChildWidth, so either axis can be switched
			// on by itself.
			get => InternalCalls.UILayoutGroupComponent_GetControlChildHeight(Entity.ID);
			set => InternalCalls.UILayoutGroupComponent_SetControlChildHeight(Entity.ID, value);
		}

		// Expanding - when on, the group stretches the child to fill available space on that axis.
		public bool ChildForceExpandWidth
		{
			get => InternalCalls.UILayoutGroupComponent_GetChildForceExpandWidth(Entity.ID);
			set => InternalCalls.UILayoutGroupComponent_SetChildForceExpandWidth(Entity.ID, value);
		}

		public bool ChildForceExpandHeight
		{
			get => InternalCalls.UILayoutGroupComponent_GetChildForceExpandHeight(Entity.ID);
			set => InternalCalls.UILayoutGroupComponent_SetChildForceExpandHeight(Entity.ID, value);
		}
	}
}
