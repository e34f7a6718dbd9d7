/*
 * Static queries of keyboard, mouse and gamepad state. Each casts its enum argument to int and
 * forwards it to InternalCalls. IsKeyUp and IsKeyDown receive their result through an out
 * parameter; every other member returns the native value directly.
 */
using System.Runtime.CompilerServices;

namespace MercuryEngine
{
    public static class Input
    {
        public static bool IsKeyUp(KeyCode keycode)
        {
            InternalCalls.Input_IsKeyUp ((int)keycode, out bool isKeyUp);
            return isKeyUp;
        }

        public static bool IsKeyDown(KeyCode keycode)
        {
            InternalCalls.Input_IsKeyDown((int)keycode, out bool isKeyDown);
            return isKeyDown;
        }

        public static Vector2 MousePosition => InternalCalls.Input_GetMousePosition();
        public static bool IsMouseButtonDown(MouseButton button) => InternalCalls.Input_IsMouseButtonDown((int)button);
        public static bool IsMouseButtonPressed(MouseButton button) => InternalCalls.Input_IsMouseButtonPressed((int)button);
        public static Vector2 MouseDelta => InternalCalls.Input_GetMouseDelta();
        public static Vector2 MouseScroll => InternalCalls.Input_GetMouseScroll();

        /// <summary>
        /// The index picks the gamepad and defaults to 0. The native axis and button calls take the
        /// index before the axis or button code.
        /// </summary>
        public static bool IsGamepadConnected(int index = 0) => InternalCalls.Input_IsGamepadConnected(index);
        public static float GetGamepadAxis(GamepadAxis axis, int index = 0) => InternalCalls.Input_GetGamepadAxis(index, (int)axis);
        public static bool GetGamepadButton(GamepadButton button, int index = 0) => InternalCalls.Input_GetGamepadButton(index, (int)button);

        /// <summary>
        /// Each KeyCode or MouseButton is passed to the engine as its int value, so the enum values
        /// must match the native codes.
        /// </summary>
        public static bool IsKeyPressed(KeyCode keycode) => InternalCalls.Input_IsKeyPressed((int)keycode);
        public static bool IsKeyReleased(KeyCode keycode) => InternalCalls.Input_IsKeyReleased((int)keycode);
        public static bool IsMouseButtonReleased(MouseButton button) => InternalCalls.Input_IsMouseButtonReleased((int)button);
        public static bool AnyKey => InternalCalls.Input_AnyKey();
        public static bool AnyKeyDown => InternalCalls.Input_AnyKeyDown();
    }
}
