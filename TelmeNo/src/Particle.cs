using MercuryEngine;

namespace TelmeNo
{
    /// <summary>Expiry for a spawned particle; the burst script set its lifetime at spawn time.</summary>
    public class Particle : Entity
    {
        public float lifetime = 3.0f;

        public override void OnUpdate()
        {
            lifetime -= Time.DeltaTime;
            // Destroyed on the first frame lifetime reaches zero or below; 3 seconds applies when
            // no burst set it.
            if (lifetime <= 0f) Destroy();
        }
    }
}
