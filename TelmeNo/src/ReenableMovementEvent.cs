namespace TelmeNo;

/// <summary>
///     At the top of the tower: hands the player's movement back.
/// </summary>
public class ReenableMovementEvent : EventTrigger
{
    /// <summary>
    /// Fires on every scene load because it is never recorded as dead.
    /// </summary>
    public override void TriggerEvent() => PlayerController.Instance?.EndTower();
}
