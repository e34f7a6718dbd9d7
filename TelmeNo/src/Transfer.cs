using MercuryEngine;

namespace TelmeNo;

/// <summary>
///     Teleports the player to another scene when they walk into it.
/// </summary>
public class Transfer : Entity
{
    public string DestinationScene = "";
    public Vector2 DestinationPosition;

    public override void OnTrigger2DEnter(Entity other)
    {
        if (other == null || other.Tag != "Player") return;
        // Any player contact requests the change; a repeated overlap will request it again.
        LevelController.Instance?.ChangeToScene(DestinationScene, DestinationPosition);
    }
}
