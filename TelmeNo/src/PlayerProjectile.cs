using MercuryEngine;

namespace TelmeNo
{
    /// <summary>
    /// The player's bullet. Flies in its direction until its lifetime runs out or it
    /// touches anything other than the player.
    /// </summary>
    public class PlayerProjectile : Entity
    {
        public float tilesPerSecond = 10f;
        public float lifetime = 4f;
        private Vector3 _direction = Vector3.Right;

        public void SetDirection(Vector3 direction)
        {
            _direction = direction.Normalized;
            TransformComponent t = GetComponent<TransformComponent>();
            if (t == null) return;
            // The constant converts radians to degrees, so the bullet's sprite turns to match its
            // flight direction.
            float degrees = Mathf.Atan2(_direction.Y, _direction.X) * 57.295776f;
            Vector3 rot = t.RotationDegrees;
            t.RotationDegrees = new Vector3(rot.X, rot.Y, degrees);
        }

        public override void OnUpdate()
        {
            // Bullets stop and their lifetime is paused while a transition is running.
            if (!LevelController.DoUpdates) return;

            lifetime -= Time.DeltaTime;
            if (lifetime <= 0f)
            {
                Destroy();
                return;
            }

            Vector3 pos = Translation;
            pos += _direction * (tilesPerSecond * Time.DeltaTime);
            Translation = pos;
        }

        public override void OnTrigger2DEnter(Entity other)
        {
            // Any other trigger or collider, including pickups and other triggers, destroys the
            // bullet.
            if (other != null && other.Tag == "Player") return;   // never stopped by the player
            Destroy();
        }

        public override void OnCollision2DEnter(Entity other)
        {
            if (other != null && other.Tag == "Player") return;   // never stopped by the player
            Destroy();
        }
    }
}
