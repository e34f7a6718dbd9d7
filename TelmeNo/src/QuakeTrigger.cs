namespace TelmeNo;

/// <summary>
///     Hammers the camera for a while and then goes away.
/// </summary>
public class QuakeTrigger : EventTrigger
{
    public float QuakeLength = 2f;
    public float QuakeStrength = 5f;

    public override void TriggerEvent()
    {
        CameraShake.Shake(QuakeLength, QuakeStrength);
        // Recorded as dead so the quake doesn't repeat when the scene reloads.
        KillEvent();
        Destroy();
    }

    public override void CompleteEvent() => Destroy();
}
