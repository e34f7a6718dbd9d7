/*
 * Sets the inset of a rectangular 2D UI mask on each side. The four paddings are independent
 * floats sent to the engine by entity ID, declared in left, bottom, right, top order.
 */
namespace MercuryEngine
{
	public class UIRectMask2DComponent : Component
	{
		/// <summary>
		/// No clamping happens here, so negative padding passes through unchanged.
		/// </summary>
		public float PaddingLeft
		{
			get => InternalCalls.UIRectMask2DComponent_GetPaddingLeft(Entity.ID);
			set => InternalCalls.UIRectMask2DComponent_SetPaddingLeft(Entity.ID, value);
		}

		public float PaddingBottom
		{
			get => InternalCalls.UIRectMask2DComponent_GetPaddingBottom(Entity.ID);
			set => InternalCalls.UIRectMask2DComponent_SetPaddingBottom(Entity.ID, value);
		}

		public float PaddingRight
		{
			get => InternalCalls.UIRectMask2DComponent_GetPaddingRight(Entity.ID);
			set => InternalCalls.UIRectMask2DComponent_SetPaddingRight(Entity.ID, value);
		}

		public float PaddingTop
		{
			get => InternalCalls.UIRectMask2DComponent_GetPaddingTop(Entity.ID);
			set => InternalCalls.UIRectMask2DComponent_SetPaddingTop(Entity.ID, value);
		}
	}
}
