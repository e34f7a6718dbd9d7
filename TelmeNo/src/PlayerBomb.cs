/*
 * Counts detonationTime down while level updates are enabled, then detonates once: it sets the
 * explosion animation if the entity is a SpriteAnimator, shakes the camera, and breaks or destroys
 * each Breakable and Enemy within detonationRange.
 */
using MercuryEngine;

namespace TelmeNo
{
    /// <summary>
    /// The player's bomb: counts down detonationTime, then plays its explosion animation,
    /// shakes the camera and destroys every breakable and enemy within detonationRange.
    /// </summary>
    public class PlayerBomb : Entity
    {
        public float detonationTime = 2.0f;
        public float detonationRange = 1.5f;

        /// <summary>
        /// Latches after detonation so later frames skip both the countdown and the blast.
        /// </summary>
        private bool _detonated;

        public override void OnUpdate()
        {
            if (!LevelController.DoUpdates || _detonated) return;

            detonationTime -= Time.DeltaTime;
            if (detonationTime > 0f) return;

            _detonated = true;

            As<SpriteAnimator>()?.SetAnimation("BombExplode");

            CameraShake.Shake(0.5f, 10.0f, 0.01f, 0.01f);

            TransformComponent transform = GetComponent<TransformComponent>();
            Vector3 centre = transform != null ? transform.WorldTranslation : Translation;
            // Compared against squared distances so no square root is needed; range 1.5 gives
            // 2.25.
            float rangeSquared = detonationRange * detonationRange;

            foreach (Breakable breakable in FindEntitiesWithScript<Breakable>())
                if (WithinRange(breakable, centre, rangeSquared)) breakable.Break();

            foreach (Enemy enemy in FindEntitiesWithScript<Enemy>())
                if (WithinRange(enemy, centre, rangeSquared)) enemy.Destroy();
        }

        private static bool WithinRange(Entity entity, Vector3 centre, float rangeSquared)
        {
            TransformComponent transform = entity.GetComponent<TransformComponent>();
            // Uses world position when a transform exists, so parented targets measure correctly.
            Vector3 position = transform != null ? transform.WorldTranslation : entity.Translation;

            Vector3 delta = position - centre;
            // Z is ignored; an offset of (1.2, 0.9) gives 1.44 + 0.81 = 2.25, exactly on the 1.5
            // edge, so it is hit.
            return delta.X * delta.X + delta.Y * delta.Y <= rangeSquared;
        }
    }
}
