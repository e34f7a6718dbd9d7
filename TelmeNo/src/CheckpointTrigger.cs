using MercuryEngine;

namespace TelmeNo;

/// <summary>
///     Checkpoint trigger Updates LevelController's CheckPoint spawn location as well as animates ignition.
/// </summary>
public class CheckpointTrigger : EventTrigger
{
    public override void TriggerEvent()
    {
        // The animation is optional; the checkpoint is set even when no animator is attached.
        if (As<SpriteAnimator>() is { } animator) animator.SetAnimation("Active");

        var p = WorldTranslation;
        LevelController.Instance?.SetCheckpoint(p.X, p.Y);
    }

    /// <summary>
    /// It never calls KillEvent, so checkpoints stay live and re-trigger on every scene load.
    /// </summary>
    public override void CompleteEvent()
    {
        // No work
    }
}
