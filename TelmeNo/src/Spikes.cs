using MercuryEngine;

namespace TelmeNo;

/// <summary>
///     Hazard that hurts the player and knocks them back.
/// </summary>
public class Spikes : Entity
{
    public float damageAmount = 10f;

    public override void OnCollision2DEnter(Entity other)
    {
        if (other == null || other.Tag != "Player") return;

        var player = other.As<PlayerController>() ?? PlayerController.Instance;
        if (player == null) return;

        // Knock the player back against their impact velocity.
        var dir = player.ImpactVelocity.Normalized * 10f;
        player.TakeDamage(damageAmount, new Vector2(-dir.X, -dir.Y));
    }
}
