using MercuryEngine;

namespace TelmeNo;

/// <summary>
///     Has the camera follow a target with damping.
/// </summary>
public class FollowCamera : Entity
{
    public static FollowCamera Instance;

    /// <summary>Name of the entity to follow. If none is found, PlayerController.Instance is followed.</summary>
    public string targetName = "Player";

    public float deadZoneWidth = 2f;
    public float deadZoneHeight = 1.5f;
    public float xDamping = 1f;
    public float yDamping = 1f;

    /// <summary>Seconds of target motion to project ahead so the camera leads a moving target.</summary>
    public float lookaheadTime;

    private Entity _target;
    private Vector3 _lastTargetPosition;
    private bool _snapped;
    private Vector2 _shake;

    public override void OnCreate() => Instance = this;

    public override void OnStart()
    {
        _target = FindEntityByName(targetName);
        // Falls back to the player if the named entity isn't found; the lookup is retried each
        // frame while no target is set.
        if (_target == null) _target = PlayerController.Instance;

        if (_target != null) _lastTargetPosition = TargetPosition();
    }

    private Vector3 TargetPosition()
    {
        var t = _target.GetComponent<TransformComponent>();
        return t?.WorldTranslation ?? _target.Translation;
    }

    public override void OnUpdate()
    {
        if (_target == null)
        {
            _target = FindEntityByName(targetName) ?? PlayerController.Instance;
            if (_target == null) return;
        }

        var trueTarget = TargetPosition();
        var finalTarget = trueTarget;

        if (lookaheadTime > 0f)
        {
            // Target velocity from the frame delta. The time step is clamped to 1e-5 to avoid
            // dividing by zero on a zero-length frame.
            var v = (trueTarget - _lastTargetPosition) *
                    (1f / Mathf.Max(Time.DeltaTime, 1e-5f));
            finalTarget += v * lookaheadTime;
        }

        // Records the position before the camera moves, so next frame's velocity reflects target
        // motion only.
        _lastTargetPosition = TargetPosition();

        var t = GetComponent<TransformComponent>();
        if (t == null) return;

        // The last frame's shake is taken off, so it moves the view only.
        var pos = t.WorldTranslation - new Vector3(_shake.X, _shake.Y, 0f);
        // The first frame jumps straight to the target, so the camera doesn't sweep across the
        // level when the scene opens.
        if (!_snapped)
        {
            _snapped = true;
            t.WorldTranslation = new Vector3(finalTarget.X, finalTarget.Y, pos.Z);
            return;
        }

        var newX = Approach(pos.X, finalTarget.X, deadZoneWidth, xDamping);
        var newY = Approach(pos.Y, finalTarget.Y, deadZoneHeight, yDamping);
        _shake = CameraShake.Offset;
        t.WorldTranslation = new Vector3(newX + _shake.X, newY + _shake.Y, pos.Z);
    }

    /// <summary>
    ///     One axis of the deadzone-plus-damping move. The subject may wander inside a band of
    ///     <paramref name="deadZone" /> width around the current position without the camera following; once it strays
    ///     past that band the camera heads for a point held <paramref name="deadZone" />/2 behind it, and closes that
    ///     gap exponentially over <paramref name="damping" /> seconds.
    /// </summary>
    private static float Approach(float current, float target, float deadZone, float damping)
    {
        var halfBand = deadZone * 0.5f;

        var desired = current;
        // For example with current 0, band 2 and target 3, desired becomes 2, which keeps the
        // target at the edge of the band.
        if (target > current + halfBand) desired = target - halfBand;
        else if (target < current - halfBand) desired = target + halfBand;

        if (damping <= 0f) return desired; // snap if asked to

        // Frame-rate independent: about 63% of the gap closes per damping second.
        var blend = 1f - Mathf.Exp(-Time.DeltaTime / damping);
        return current + (desired - current) * blend;
    }
}
