namespace TelmeNo;

/// <summary>
///     Shakes the ground and then collapses the thing it is hung under.
/// </summary>
public class CrumbleTrigger : EventTrigger
{
    public float shakeTime = 0.5f;
    public float shakeStrength = 3f;
    public float warmup = 0.3f;
    public float cooldown = 0.3f;

    /// <summary>
    /// Arguments go in cooldown-then-warmup order, matching the Shake signature, where startup
    /// comes last.
    /// </summary>
    public override void TriggerEvent()
    {
        CameraShake.Shake(shakeTime, shakeStrength, cooldown, warmup);

        // Read before any destroy; destroying the parent presumably takes this trigger with it.
        var floor = Parent;
        KillEvent();

        if (floor != null)
        {
            ParticleBurst.BurstAllUnder(floor);
            floor.Destroy();
        }
        else
        {
            Destroy();
        }
    }

    /// <summary>
    /// On reload a floor that already crumbled is removed without shaking.
    /// </summary>
    public override void CompleteEvent() => Parent?.Destroy();
}
