/*
 * Damages a player that collides with it, using this enemy's world position as the source. When
 * DieByProjectile is set, it destroys itself on contact with a player projectile.
 */
using MercuryEngine;

namespace TelmeNo;

/// <summary>
///     A really basic, single-hit-dies enemy.
/// </summary>
public class Enemy : Entity
{
    public bool DieByProjectile = true;
    public float damageAmount = 20f;

    public override void OnCollision2DEnter(Entity other)
    {
        if (other == null || other.Tag != "Player") return;

        // Falls back to the singleton when the colliding entity has no PlayerController.
        var player = other.As<PlayerController>() ?? PlayerController.Instance;
        var me = GetComponent<TransformComponent>();
        player?.TakeDamageFrom(damageAmount, me?.WorldTranslation ?? Translation);
    }

    public override void OnTrigger2DEnter(Entity other)
    {
        if (other != null && other.Tag == "PlayerProjectile" && DieByProjectile) Destroy();
    }
}
