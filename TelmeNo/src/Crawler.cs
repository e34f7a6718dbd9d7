using MercuryEngine;

namespace TelmeNo;

/// <summary>
///     Clingy enemy that walks the perimeter of whatever surface it is glued to. It hugs its platform using the
///     rotation of its own transform; every <see cref="Steer" /> tick it checks for a drop-off below it, then for
///     a wall ahead of it, and turns the corner accordingly.
/// </summary>
public class Crawler : Entity
{
    /// <summary>Which surface an enemy can be clung to.</summary>
    public enum PlatformSide
    {
        Top = 0,
        Left = 1,
        Bottom = 2,
        Right = 3,
    }

    public enum WalkDirection
    {
        Clockwise,
        CounterClockwise,
    }

    /// <summary>Layers the downward "is the ground under my feet" probe can hit.</summary>
    private static readonly int GroundAndWallMask = LayerMask.GetMask("Ground", "Wall");

    /// <summary>Layers the forward "is there a wall in my path" probe can hit.</summary>
    private static readonly int WallMask = LayerMask.GetMask("Wall");

    public float castYOffset = 0.01f;
    public float castLength = 0.1f;
    public float moveSpeed = 2.0f;
    public float castXOffset = 0.5f;
    public float castYOffsetInner = 0.3f;

    public WalkDirection walkDirection;
    /// <summary>
    /// Seconds left before Steer runs again; it is set after an inner-corner turn so the crawler
    /// can move off the corner before probing again.
    /// </summary>
    public float collisionDelay;

    private PlatformSide _side;
    private bool _waitForCollision;
    private TransformComponent _transform;

    private bool Clockwise => walkDirection == WalkDirection.Clockwise;

    public override void OnCreate()
    {
        _transform = GetComponent<TransformComponent>();
        _side = SideFromRotation();
    }

    /// <summary>
    /// Maps the Z rotation to a side by quarter turn, for example -90 becomes 270, which gives
    /// index 3 (Right). Angles between multiples of 90 round down.
    /// </summary>
    private PlatformSide SideFromRotation()
    {
        var deg = _transform?.RotationDegrees.Z ?? 0f;
        while (deg < 0f) deg += 360f;
        return (PlatformSide)((int)(deg / 90f) & 3);
    }

    private void SetSide(int side)
    {
        // Masking wraps any index into 0..3, and the transform is rotated to match, so later
        // rotation reads return the same side.
        side &= 3;
        _side = (PlatformSide)side;
        if (_transform != null)
        {
            var r = _transform.RotationDegrees;
            _transform.RotationDegrees = new Vector3(r.X, r.Y, side * 90f);
        }
    }

    public override void OnUpdate()
    {
        if (!LevelController.DoUpdates) return;

        // The delay keeps counting below zero while Steer runs every frame; only a wall turn
        // resets it.
        collisionDelay -= Time.DeltaTime;
        if (collisionDelay <= 0f) Steer();

        var dir = WalkVector();
        var p = Translation;
        p.X += dir.X * moveSpeed * Time.DeltaTime;
        p.Y += dir.Y * moveSpeed * Time.DeltaTime;
        Translation = p;
    }

    /// <summary>Check for a floor below and a wall in front; turn the corner accordingly.</summary>
    protected virtual void Steer()
    {
        var w = WorldPosition;
        // The ray starts slightly above the pivot so it doesn't begin inside the surface it should
        // detect.
        var cast = new Vector2(w.X, w.Y + castYOffset);
        var down = Downward();

        if (_waitForCollision)
        {
            // The gap just opened - walk forward until the new platform appears below us.
            if (Physics2D.Raycast(cast, down, castLength, GroundAndWallMask, true))
                _waitForCollision = false;

            if (SkipCornerCheckWhileWaiting) return;
        }
        else if (!Physics2D.Raycast(cast, down, castLength, GroundAndWallMask, true))
        {
            // No platform beneath: the floor has dropped out - turn around that corner.
            var next = CurrentSideIndex() + (Clockwise ? -1 : 1);
            SetSide(next < 0 ? next + 4 : next);

            // Until a surface is found beneath again, no further outer-corner turns are made,
            // which stops it spinning in midair.
            _waitForCollision = true;
            if (SkipCornerCheckWhileWaiting) return;
        }

        CheckForWall();
    }

    /// <summary>
    ///     Whether to skip the wall test until we are grounded again.
    /// </summary>
    protected virtual bool SkipCornerCheckWhileWaiting => false;

    /// <summary>
    /// An inner corner: a wall ahead means turning up onto it, in the opposite index direction from
    /// an outer corner.
    /// </summary>
    private void CheckForWall()
    {
        var w = WorldPosition;
        // The probe starts from the leading edge, and its offset is mirrored for counter-clockwise
        // walkers.
        var leading = Clockwise ? RightOffset() : LeftOffset();
        var cast = new Vector2(w.X + leading.X, w.Y + leading.Y);
        // The probe looks the way the crawler walks, in either direction.
        var dir = WalkVector();

        if (!Physics2D.Raycast(cast, dir, castLength, WallMask, true)) return;

        var idx = CurrentSideIndex() + (Clockwise ? 1 : -1);
        if (idx < 0) idx += 4;

        var from = _side;
        SetSide(idx);

        // Snap round the inner corner.
        var nudge = CornerOffset(from, _side);
        var p = Translation;
        p.X += nudge.X;
        p.Y += nudge.Y;
        Translation = p;

        // Pauses steering for about one unit of travel, for example 0.5 s at speed 2.
        collisionDelay = 1f / moveSpeed;
    }

    private int CurrentSideIndex()
    {
        var deg = _transform?.RotationDegrees.Z ?? 0f;
        while (deg < 0f) deg += 360f;
        return (int)(deg / 90f) & 3;
    }

    /// <summary>
    /// Falls back to local translation when there is no transform component.
    /// </summary>
    private Vector3 WorldPosition => _transform?.WorldTranslation ?? Translation;

    private Vector2 Downward()
    {
        switch (_side)
        {
            case PlatformSide.Top:
                return Vector2.Down;
            case PlatformSide.Left:
                return Vector2.Right;
            case PlatformSide.Bottom:
                return Vector2.Up;
            default:
                return Vector2.Left;
        }
    }

    /// <summary>The direction of travel around the current surface.</summary>
    private Vector2 WalkVector()
    {
        if (Clockwise)
        {
            switch (_side)
            {
                case PlatformSide.Top:
                    return Vector2.Right;
                case PlatformSide.Left:
                    return Vector2.Up;
                case PlatformSide.Bottom:
                    return Vector2.Left;
                default:
                    return Vector2.Down;
            }
        }

        switch (_side)
        {
            case PlatformSide.Top:
                return Vector2.Left;
            case PlatformSide.Left:
                return Vector2.Down;
            case PlatformSide.Bottom:
                return Vector2.Right;
            default:
                return Vector2.Up;
        }
    }

    private Vector2 BackVector()
    {
        var v = WalkVector();
        return new Vector2(-v.X, -v.Y);
    }

    private Vector2 RightOffset()
    {
        switch (_side)
        {
            case PlatformSide.Top:
                return new Vector2(castXOffset, castYOffsetInner);
            case PlatformSide.Bottom:
                return new Vector2(-castXOffset, -castYOffsetInner);
            case PlatformSide.Left:
                return new Vector2(-castYOffsetInner, castXOffset);
            default:
                return new Vector2(castYOffsetInner, -castXOffset);
        }
    }

    private Vector2 LeftOffset()
    {
        switch (_side)
        {
            case PlatformSide.Top:
                return new Vector2(-castXOffset, castYOffsetInner);
            case PlatformSide.Bottom:
                return new Vector2(castXOffset, -castYOffsetInner);
            case PlatformSide.Left:
                return new Vector2(-castYOffsetInner, -castXOffset);
            default:
                return new Vector2(castYOffsetInner, castXOffset);
        }
    }

    /// <summary>Where the crawler needs nudging so it stays on the right spot of the next surface.</summary>
    private static Vector2 CornerOffset(PlatformSide from, PlatformSide to)
    {
        if (from == PlatformSide.Top && to == PlatformSide.Right) return new Vector2(-0.186f, 0.469f);
        if (from == PlatformSide.Top && to == PlatformSide.Left) return new Vector2(0.186f, 0.469f);

        if (from == PlatformSide.Left && to == PlatformSide.Top) return new Vector2(-0.494f, -0.186f);
        if (from == PlatformSide.Right && to == PlatformSide.Top) return new Vector2(0.494f, -0.186f);

        if (from == PlatformSide.Bottom && to == PlatformSide.Right) return new Vector2(-0.186f, -0.469f);
        if (from == PlatformSide.Bottom && to == PlatformSide.Left) return new Vector2(0.186f, -0.469f);

        if (from == PlatformSide.Left && to == PlatformSide.Bottom) return new Vector2(-0.494f, 0.186f);
        if (from == PlatformSide.Right && to == PlatformSide.Bottom) return new Vector2(0.494f, 0.186f);

        return Vector2.Zero;
    }
}
