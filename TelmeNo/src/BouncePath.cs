/*
 * Moves an entity back and forth in a straight line along X or Y, centred on where it was placed.
 * OnCreate fixes both end points once from the placed translation, and OnUpdate interpolates
 * between them each frame, swapping direction every wanderTime seconds.
 */
using MercuryEngine;

namespace TelmeNo;

/// <summary>
///     Back and forth motion for the moving platforms.
/// </summary>
public class BouncePath : Entity
{
    public enum FloatDirection
    {
        Horizontal,
        Vertical,
    }

    public FloatDirection direction;
    public float wanderDistance = 5f;
    public float wanderTime = 3f;
    public float elapsedTime;

    private Vector2 _start;
    private Vector2 _end;
    private bool _forwards = true;

    public override void OnCreate()
    {
        var t = Translation;
        var offset = direction == FloatDirection.Horizontal
            ? new Vector2(wanderDistance, 0f)
            : new Vector2(0f, -wanderDistance);

        // Example: placed at (2, 0), horizontal, with wanderDistance 5, this gives _start (-3, 0)
        // and _end (7, 0). Vertical uses an offset of (0, -5), so _start gets Y + 5.
        _start = new Vector2(t.X - offset.X, t.Y - offset.Y);
        _end = new Vector2(t.X + offset.X, t.Y + offset.Y);

        // Start half way along the path, at the placed position.
        elapsedTime = wanderTime * 0.5f;
    }

    public override void OnUpdate()
    {
        if (!LevelController.DoUpdates || wanderTime <= 0f) return;

        elapsedTime += Time.DeltaTime;
        if (elapsedTime > wanderTime)
        {
            // Subtracting keeps the overshoot instead of resetting to zero, so leg timing does not
            // drift.
            elapsedTime -= wanderTime;
            _forwards = !_forwards;
        }

        var frac = elapsedTime / wanderTime;
        var from = _forwards ? _start : _end;
        var to = _forwards ? _end : _start;

        var t = Translation;
        Translation = new Vector3(
            from.X + (to.X - from.X) * frac,
            from.Y + (to.Y - from.Y) * frac,
            t.Z);
    }
}
