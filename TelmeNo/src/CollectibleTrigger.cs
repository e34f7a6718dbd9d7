/*
 * Grants one ability when the trigger fires by setting the GameState flag that matches
 * collectibleType. KillEvent records the event, so a reloaded scene only calls CompleteEvent,
 * which removes the pickup without granting it again.
 */
namespace TelmeNo;

/// <summary>
///     Hands the player a new ability and then disappears.
/// </summary>
public class CollectibleTrigger : EventTrigger
{
    public enum CollectibleType
    {
        DoubleJump,
        WallGrab,
        Bomb,
    }

    public CollectibleType collectibleType;

    public override void TriggerEvent()
    {
        switch (collectibleType)
        {
            case CollectibleType.DoubleJump:
                GameState.HasDoubleJump = true;
                break;
            case CollectibleType.WallGrab:
                GameState.HasWallGrab = true;
                break;
            case CollectibleType.Bomb:
                GameState.HasBombs = true;
                break;
        }

        KillEvent();
        Destroy();
    }

    public override void CompleteEvent() => Destroy();
}
