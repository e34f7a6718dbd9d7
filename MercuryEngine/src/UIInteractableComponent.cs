/*
 * Controls whether a UI element accepts interaction and which tint it uses in each state. All four
 * color properties share one pair of InternalCalls and are told apart by the UIInteractableState
 * value cast to int. Adding a state therefore means adding a property that passes its own enum
 * value.
 */
namespace MercuryEngine
{
	public class UIInteractableComponent : Component
	{
		public bool Interactable
		{
			get => InternalCalls.UIInteractableComponent_GetInteractable(Entity.ID);
			set => InternalCalls.UIInteractableComponent_SetInteractable(Entity.ID, value);
		}

		public Color NormalColor
		{
			// Normal selects the color slot here; the other color properties differ only in the
			// state they pass.
			get => InternalCalls.UIInteractableComponent_GetStateColor(Entity.ID, (int)UIInteractableState.Normal);
			set => InternalCalls.UIInteractableComponent_SetStateColor(Entity.ID, (int)UIInteractableState.Normal, value);
		}

		public Color HighlightedColor
		{
			get => InternalCalls.UIInteractableComponent_GetStateColor(Entity.ID, (int)UIInteractableState.Highlighted);
			set => InternalCalls.UIInteractableComponent_SetStateColor(Entity.ID, (int)UIInteractableState.Highlighted, value);
		}

		public Color PressedColor
		{
			get => InternalCalls.UIInteractableComponent_GetStateColor(Entity.ID, (int)UIInteractableState.Pressed);
			set => InternalCalls.UIInteractableComponent_SetStateColor(Entity.ID, (int)UIInteractableState.Pressed, value);
		}

		public Color DisabledColor
		{
			get => InternalCalls.UIInteractableComponent_GetStateColor(Entity.ID, (int)UIInteractableState.Disabled);
			set => InternalCalls.UIInteractableComponent_SetStateColor(Entity.ID, (int)UIInteractableState.Disabled, value);
		}
	}
}
