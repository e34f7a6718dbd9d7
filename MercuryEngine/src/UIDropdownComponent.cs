/*
 * Exposes a dropdown's expanded state, selected value and option list, all stored engine-side.
 */
using System;

namespace MercuryEngine
{
	public class UIDropdownComponent : Component
	{
		public bool Expanded
		{
			get => InternalCalls.UIDropdownComponent_GetExpanded(Entity.ID);
			set => InternalCalls.UIDropdownComponent_SetExpanded(Entity.ID, value);
		}

		public int Value
		{
			get => InternalCalls.UIDropdownComponent_GetValue(Entity.ID);
			set => InternalCalls.UIDropdownComponent_SetValue(Entity.ID, value);
		}

		public string[] Options
		{
			get
			{
				string s = InternalCalls.UIDropdownComponent_GetOptions(Entity.ID);
				// The engine keeps options as one newline-separated string, so "Low\nHigh" reads
				// back as two entries; a null or empty string gives an empty array.
				return string.IsNullOrEmpty(s) ? Array.Empty<string>() : s.Split('\n');
			}
			// A null array is stored as an empty string.
			set => InternalCalls.UIDropdownComponent_SetOptions(Entity.ID, value == null ? "" : string.Join("\n", value));
		}
	}
}
