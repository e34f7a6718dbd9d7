using MercuryEngine;

namespace TelmeNo;

/// <summary>
///     Keyboard/gamepad aggregation.
/// </summary>
public static class Controls
{
    /// <summary>
    /// Stick readings inside ±0.25 count as zero, so a resting stick that drifts slightly does not
    /// move the player.
    /// </summary>
    private const float StickDeadzone = 0.25f;

    /// <summary>
    /// Previous-frame gamepad button states, used to turn held buttons into single-frame presses.
    /// </summary>
    private static bool _padJumpWas, _padFireWas, _padBombWas, _padMenuWas;

    /// <summary>
    ///     Horizontal input in [-1 .. 1], keys OR the gamepad left stick.
    /// </summary>
    public static float Horizontal
    {
        get
        {
            var h = 0f;
            if (Input.IsKeyDown(KeyCode.A) || Input.IsKeyDown(KeyCode.Left)) h -= 1f;
            if (Input.IsKeyDown(KeyCode.D) || Input.IsKeyDown(KeyCode.Right)) h += 1f;
            // Keys take priority: the stick is read only when no horizontal key is down, so the
            // two inputs never add together.
            if (h == 0f && Input.IsGamepadConnected(0))
            {
                var stick = Input.GetGamepadAxis(GamepadAxis.LeftX, 0);
                // Past the deadzone the raw stick value is passed through, so a half-tilted stick
                // gives about 0.5 rather than 1.
                if (stick > StickDeadzone || stick < -StickDeadzone) h = stick;
            }

            return h;
        }
    }

    /// <summary>
    ///     Vertical input in [-1 .. 1], keys OR the gamepad left stick.
    /// </summary>
    public static float Vertical
    {
        get
        {
            var v = 0f;
            if (Input.IsKeyDown(KeyCode.S) || Input.IsKeyDown(KeyCode.Down)) v -= 1f;
            if (Input.IsKeyDown(KeyCode.W) || Input.IsKeyDown(KeyCode.Up)) v += 1f;
            // As with Horizontal, the stick is consulted only when no vertical key is held.
            if (v == 0f && Input.IsGamepadConnected(0))
            {
                var stick = -Input.GetGamepadAxis(GamepadAxis.LeftY, 0); // stick-up reads as negative
                if (stick > StickDeadzone || stick < -StickDeadzone) v = stick;
            }

            return v;
        }
    }

    /// <summary>Jump key / A button - held.</summary>
    public static bool JumpHeld =>
        Input.IsKeyDown(KeyCode.Space) ||
        (Input.IsGamepadConnected(0) && Input.GetGamepadButton(GamepadButton.South, 0));

    /// <summary>Jump key / A button - this frame only.</summary>
    public static bool JumpPressed =>
        Input.IsKeyPressed(KeyCode.Space) ||
        (Input.IsGamepadConnected(0) && Input.GetGamepadButton(GamepadButton.South, 0) && !_padJumpWas);

    /// <summary>Fire key / X button - this frame only.</summary>
    public static bool FirePressed =>
        Input.IsKeyPressed(KeyCode.LeftControl) || Input.IsKeyPressed(KeyCode.X) ||
        (Input.IsGamepadConnected(0) && Input.GetGamepadButton(GamepadButton.West, 0) && !_padFireWas);

    /// <summary>Bomb key / B button - this frame only.</summary>
    public static bool BombPressed =>
        Input.IsKeyPressed(KeyCode.LeftAlt) || Input.IsKeyPressed(KeyCode.C) ||
        (Input.IsGamepadConnected(0) && Input.GetGamepadButton(GamepadButton.East, 0) && !_padBombWas);

    /// <summary>Menu / pause - this frame only.</summary>
    public static bool MenuPressed =>
        Input.IsKeyPressed(KeyCode.Escape) ||
        (Input.IsGamepadConnected(0) && Input.GetGamepadButton(GamepadButton.Start, 0) && !_padMenuWas);

    /// <summary>Debug suicide key (F1).</summary>
    public static bool SuicidePressed => Input.IsKeyPressed(KeyCode.F1);

    /// <summary>Latch the button bits.</summary>
    public static void EndFrame()
    {
        // A disconnected pad clears all latches, so a button held during reconnection still
        // registers as a fresh press.
        if (!Input.IsGamepadConnected(0))
        {
            _padJumpWas = _padFireWas = _padBombWas = _padMenuWas = false;
            return;
        }

        _padJumpWas = Input.GetGamepadButton(GamepadButton.South, 0);
        _padFireWas = Input.GetGamepadButton(GamepadButton.West, 0);
        _padBombWas = Input.GetGamepadButton(GamepadButton.East, 0);
        _padMenuWas = Input.GetGamepadButton(GamepadButton.Start, 0);
    }
}
