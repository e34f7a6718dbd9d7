/*
 * Exposes an input field's text, placeholder, character limit, password flag and focus state. All
 * of these values live engine-side and are fetched or set through InternalCalls on every access.
 * IsFocused has a setter as well as a getter, so scripts can assign focus as well as read it.
 */
namespace MercuryEngine
{
	public class UIInputFieldComponent : Component
	{
		public string Text
		{
			get => InternalCalls.UIInputFieldComponent_GetText(Entity.ID);
			set => InternalCalls.UIInputFieldComponent_SetText(Entity.ID, value);
		}

		public string Placeholder
		{
			get => InternalCalls.UIInputFieldComponent_GetPlaceholder(Entity.ID);
			set => InternalCalls.UIInputFieldComponent_SetPlaceholder(Entity.ID, value);
		}

		public int CharacterLimit
		{
			get => InternalCalls.UIInputFieldComponent_GetCharacterLimit(Entity.ID);
			set => InternalCalls.UIInputFieldComponent_SetCharacterLimit(Entity.ID, value);
		}

		public bool IsPassword
		{
			get => InternalCalls.UIInputFieldComponent_GetIsPassword(Entity.ID);
			set => InternalCalls.UIInputFieldComponent_SetIsPassword(Entity.ID, value);
		}

		public bool IsFocused
		{
			get => InternalCalls.UIInputFieldComponent_GetIsFocused(Entity.ID);
			set => InternalCalls.UIInputFieldComponent_SetIsFocused(Entity.ID, value);
		}
	}
}
