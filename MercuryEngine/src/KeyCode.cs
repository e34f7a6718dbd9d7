namespace MercuryEngine
{
    /// <summary>
    /// Keyboard keys by their SDL3 scancode, which is what the engine's input takes.
    /// </summary>
    public enum KeyCode
    {
        A = 4, C = 6, D = 7, Q = 20, S = 22, W = 26, X = 27,
        Escape = 41, Space = 44, F1 = 58,
        Right = 79, Left = 80, Down = 81, Up = 82,
        Execute = 116, LeftControl = 224, LeftAlt = 226,
    }

    /// <summary>SDL3 gamepad buttons.</summary>
    public enum GamepadButton { South = 0, East = 1, West = 2, Start = 6 }

    /// <summary>SDL3 gamepad axes.</summary>
    public enum GamepadAxis { LeftX = 0, LeftY = 1 }
}
