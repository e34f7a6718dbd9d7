using MercuryEngine;

namespace TelmeNo;

/// <summary>
///     Starts the big shake and gets the player into the tower.
/// </summary>
public class TowerEvent : EventTrigger
{
    public override void TriggerEvent()
    {
        // Hold 3 s at strength 25, with an almost instant 0.01 s cooldown and a 1.5 s ramp-up.
        CameraShake.Shake(3f, 25f, 0.01f, 1.5f);

        ParticleBurst.BurstAll();
        PlayerController.Instance?.StartTower();
    }

    public override void CompleteEvent()
    {
    }
}
