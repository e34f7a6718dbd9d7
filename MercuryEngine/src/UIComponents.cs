/*
 * Exposes UI slider, text and toggle state to scripts by forwarding each property read or write to
 * an InternalCalls function keyed by the owning entity's ID, so the C# objects hold no copy of the
 * values. The enums name engine settings as integer values.
 */
namespace MercuryEngine
{
    public class UISliderComponent : Component
    {
        public float Value { get => InternalCalls.UISliderComponent_GetValue(Entity.ID); set => InternalCalls.UISliderComponent_SetValue(Entity.ID, value); }
        public float MinValue { get => InternalCalls.UISliderComponent_GetMinValue(Entity.ID); set => InternalCalls.UISliderComponent_SetMinValue(Entity.ID, value); }
        public float MaxValue { get => InternalCalls.UISliderComponent_GetMaxValue(Entity.ID); set => InternalCalls.UISliderComponent_SetMaxValue(Entity.ID, value); }
        /// <summary>
        /// Treats Value as a fraction of the range, e.g. MinValue 10, MaxValue 20, Value 0.25 gives
        /// 10 + 0.25 * 10 = 12.5; each read here makes four separate internal calls.
        /// </summary>
        public float MappedValue => MinValue + Value * (MaxValue - MinValue);
    }

    public class UITextComponent : Component
    {
        public bool RichText { get => InternalCalls.UITextComponent_GetRichText(Entity.ID); set => InternalCalls.UITextComponent_SetRichText(Entity.ID, value); }
        public string Text { get => InternalCalls.UITextComponent_GetText(Entity.ID); set => InternalCalls.UITextComponent_SetText(Entity.ID, value); }
        /// <summary>
        /// Color travels through out and ref parameters rather than a return value; the setter
        /// passes a reference to its own value parameter.
        /// </summary>
        public Color Color { get { InternalCalls.UITextComponent_GetColor(Entity.ID, out Color color); return color; } set => InternalCalls.UITextComponent_SetColor(Entity.ID, ref value); }
        public float Scaling { get => InternalCalls.UITextComponent_GetScaling(Entity.ID); set => InternalCalls.UITextComponent_SetScaling(Entity.ID, value); }
        /// <summary>
        /// The anchor crosses the boundary as the enum's int value, so reordering TextAnchor
        /// members changes which anchor the engine receives.
        /// </summary>
        public TextAnchor Anchor { get => (TextAnchor)InternalCalls.UITextComponent_GetAnchor(Entity.ID); set => InternalCalls.UITextComponent_SetAnchor(Entity.ID, (int)value); }
    }

    public class UIToggleComponent : Component
    {
        public bool IsOn { get => InternalCalls.UIToggleComponent_GetIsOn(Entity.ID); set => InternalCalls.UIToggleComponent_SetIsOn(Entity.ID, value); }
    }

    public enum CameraProjectionType { Perspective, Orthographic }
    public enum CanvasScaleMode { ConstantPixelSize, ScaleWithScreenSize, }
    public enum CanvasRenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public enum CursorLockMode { None, Locked, Confined }
    public enum MouseButton { Left, Right, Middle }
    public enum UILayoutType { Horizontal, Vertical, Grid, }
    public enum UIFitMode { Unconstrained, MinSize, PreferredSize, }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum UIChildAlignment { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    /// <summary>
    /// Numbering starts at 1, so a zero value matches no named member.
    /// </summary>
    public enum UIValueType { Int = 1, Float = 2, String = 3, Bool = 4, Entity = 5 }
    public enum UIInteractableState { Normal, Highlighted, Pressed, Disabled }
}
