/*
 * Gives scripts access to a text renderer's color, string, scaling, rich-text flag, kerning,
 * maximum width, extra line spacing and anchor on the owning entity. Each accessor forwards
 * straight to InternalCalls with Entity.ID, so every read returns the engine's current value.
 */
namespace MercuryEngine
{
	public class TextComponent : Component
	{
		public Color Color
		{
			// The color comes back through an out parameter.
			get { InternalCalls.TextComponent_GetColor(Entity.ID, out var color); return color; }
			set { InternalCalls.TextComponent_SetColor(Entity.ID, ref value); }
		}

		public string Text
		{
			get
			{
				return InternalCalls.TextComponent_GetText(Entity.ID);
			}
			set
			{
				InternalCalls.TextComponent_SetText(Entity.ID, value);
			}
		}

		public float Scaling
		{
			get
			{
				return InternalCalls.TextComponent_GetScaling(Entity.ID);
			}
			set
			{
				InternalCalls.TextComponent_SetScaling(Entity.ID, value);
			}
		}

		/// <summary>
		/// When true, rich-text markup inside Text is rendered.
		/// </summary>
		public bool RichText
		{
			get => InternalCalls.TextComponent_GetRichText(Entity.ID);
			set => InternalCalls.TextComponent_SetRichText(Entity.ID, value);
		}

		public float Kerning
		{
			get
			{
				return InternalCalls.TextComponent_GetKerning(Entity.ID);
			}
			set
			{
				InternalCalls.TextComponent_SetKerning(Entity.ID, value);
			}
		}

		public float MaxWidth
		{
			get
			{
				return InternalCalls.TextComponent_GetMaxWidth(Entity.ID);
			}
			set
			{
				InternalCalls.TextComponent_SetMaxWidth(Entity.ID, value);
			}
		}

		public float ExtraLineSpacing
		{
			get
			{
				return InternalCalls.TextComponent_GetExtraLineSpacing(Entity.ID);
			}
			set
			{
				InternalCalls.TextComponent_SetExtraLineSpacing(Entity.ID, value);
			}
		}

		public TextAnchor Anchor
		{
			get
			{
				// The engine holds the anchor as an int. It is cast to TextAnchor here and back to
				// int in the setter, so the enum's numeric values carry the meaning across.
				return (TextAnchor)InternalCalls.TextComponent_GetTextAnchor(Entity.ID);
			}
			set
			{
				InternalCalls.TextComponent_SetTextAnchor(Entity.ID, (int)value);
			}
		}
	}
}
