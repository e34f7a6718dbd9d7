using MercuryEngine;

namespace TelmeNo;

/// <summary>
///     Random time-varying displacement for the camera.
/// </summary>
public static class CameraShake
{
    private static float _strength;
    private static float _startupTime;
    private static float _startupRemaining;
    private static float _holdRemaining;
    private static float _cooldownTime;
    private static float _cooldownRemaining;
    private static float _amplitude;

    /// <summary>The displacement to add to the camera this frame.</summary>
    public static Vector2 Offset
    {
        get
        {
            Step();
            // Reading Offset advances the shake timers, so it should be read exactly once per
            // frame.
            if (_amplitude <= 0f) return Vector2.Zero;

            // Each axis moves randomly within ±2% of the amplitude, for example ±0.1 at strength
            // 5.
            var s = _amplitude * 0.02f;
            return new Vector2(Random.Range(-s, s), Random.Range(-s, s));
        }
    }

    /// <summary>
    ///     Shake the camera for a while, then ramp it back out.
    /// </summary>
    /// <param name="time">How long it stays at full strength.</param>
    /// <param name="strength">Peak displacement.</param>
    /// <param name="cooldown">How long the ramp-down takes.</param>
    /// <param name="startup">How long the ramp-up takes.</param>
    public static void Shake(float time, float strength, float cooldown = 0.5f, float startup = 0.5f)
    {
        _strength = strength;
        // Zero or negative ramp times are clamped to 0.001, so the ramp fractions never divide by
        // zero.
        _startupTime = startup > 0f ? startup : 0.001f;
        _cooldownTime = cooldown > 0f ? cooldown : 0.001f;
        _startupRemaining = _startupTime;
        _holdRemaining = time;
        // A new shake replaces any running one and starts again from the ramp-up phase.
        _cooldownRemaining = 0f;
        SoundManager.Play("Quake");
    }

    /// <summary>Stop shaking right now, with no ramp.</summary>
    public static void Clear()
    {
        _strength = _amplitude = 0f;
        _cooldownRemaining = _holdRemaining = _startupRemaining = 0f;
    }

    private static void Step()
    {
        var dt = Time.DeltaTime;

        if (_startupRemaining > 0f)
        {
            _startupRemaining -= dt;
            if (_startupRemaining < 0f) _startupRemaining = 0f;
            // Ramps linearly from 0 to full strength, reaching half at the midpoint of startup.
            _amplitude = (1f - _startupRemaining / _startupTime) * _strength;
        }
        else if (_holdRemaining > 0f)
        {
            _holdRemaining -= dt;
            _amplitude = _strength;

            if (_holdRemaining <= 0f)
            {
                _holdRemaining = 0f;
                // Cooldown begins only when the hold ends, and the phases run strictly in order:
                // startup, hold, cooldown.
                _cooldownRemaining = _cooldownTime;
            }
        }
        else if (_cooldownRemaining > 0f)
        {
            _cooldownRemaining -= dt;
            if (_cooldownRemaining < 0f) _cooldownRemaining = 0f;
            _amplitude = _cooldownRemaining / _cooldownTime * _strength;
        }
        else
        {
            _amplitude = 0f;
        }
    }
}
