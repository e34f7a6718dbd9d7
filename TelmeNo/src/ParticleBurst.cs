using MercuryEngine;

namespace TelmeNo
{
    /// <summary>
    /// Random particle burst: arm it with up to three prefabs, and Burst() scatters a random
    /// number of them across this entity's box collider (or a default area), gives each a
    /// random lifetime and pushes it outward from the centre. The static entry points fire
    /// every burst in the scene, or only those parented beneath a given entity.
    /// </summary>
    public class ParticleBurst : Entity
    {
        public int minParticles = 20;
        public int maxParticles = 60;
        public float minLifetime = 2.0f;
        public float maxLifetime = 4.0f;
        public float minForce = 1.0f;
        public float maxForce = 10.0f;

        // The prefabs the burst picks from - assigned in the editor; unset ones are skipped.
        public Prefab particlePrefab;
        public Prefab particlePrefab2;
        public Prefab particlePrefab3;

        /// <summary>Instantiates the armed choices scattered across this entity's own collider and thrown outward from it.</summary>
        public void Burst()
        {
            Prefab[] choices = Choices();
            // With no prefab assigned, nothing spawns.
            if (choices.Length == 0) return;

            TransformComponent transform = GetComponent<TransformComponent>();
            Vector3 origin = transform != null ? transform.WorldTranslation : Translation;

            // Used when there is no box collider: particles land within ±0.5 of the origin on each
            // axis.
            float width = 0.5f;
            float height = 0.5f;
            BoxCollider2DComponent box = GetComponent<BoxCollider2DComponent>();
            if (box != null)
            {
                width = box.Size.X;
                height = box.Size.Y;
                origin = new Vector3(origin.X + box.Offset.X, origin.Y + box.Offset.Y, origin.Z);
            }

            int count = Random.Range(minParticles, maxParticles);
            for (int i = 0; i < count; i++)
            {
                Prefab prefab = choices[Random.Range(0, choices.Length)];
                Entity particle = prefab.Instantiate();
                // A failed instantiation still uses up one of the count, so fewer particles than
                // count may appear.
                if (particle == null) continue;

                // Each particle lands within ±width and ±height of the collider's centre.
                float x = origin.X + Random.Range(-width, width);
                float y = origin.Y + Random.Range(-height, height);
                particle.Translation = new Vector3(x, y, origin.Z);

                // Particles without the Particle script get no timed expiry from here.
                Particle expiry = particle.As<Particle>();
                if (expiry != null)
                    expiry.lifetime = Random.Range(minLifetime, maxLifetime);

                // thrown outward from the spot it was stood on
                Rigidbody2DComponent body = particle.GetComponent<Rigidbody2DComponent>();
                if (body != null)
                {
                    // The push scales with distance from the centre: offset (0.25, 0) and force 4
                    // give (1, 0). A particle spawned exactly at the centre gets none.
                    Vector2 outward = new Vector2(x - origin.X, y - origin.Y);
                    body.ApplyForce(outward * Random.Range(minForce, maxForce), true);
                }
            }
        }

        /// <summary>
        /// Two passes: the first counts to size the array exactly, the second fills it in field
        /// order.
        /// </summary>
        private Prefab[] Choices()
        {
            int count = 0;
            if (particlePrefab != null) count++;
            if (particlePrefab2 != null) count++;
            if (particlePrefab3 != null) count++;

            Prefab[] choices = new Prefab[count];
            count = 0;
            if (particlePrefab != null) choices[count++] = particlePrefab;
            if (particlePrefab2 != null) choices[count++] = particlePrefab2;
            if (particlePrefab3 != null) choices[count++] = particlePrefab3;
            return choices;
        }

        /// <summary>
        /// Fires every burst in the scene exactly once and then destroys it.
        /// </summary>
        public static void BurstAll()
        {
            // Each burst is destroyed after firing, so a second call finds none.
            foreach (ParticleBurst burst in FindEntitiesWithScript<ParticleBurst>())
            {
                burst.Burst();
                burst.Destroy();
            }
        }

        /// <summary>
        /// Fires only the bursts parented beneath root (or root itself).
        /// </summary>
        public static void BurstAllUnder(Entity root)
        {
            if (root == null) return;

            // Unlike BurstAll, these bursts stay in the scene and can fire again.
            foreach (ParticleBurst burst in FindEntitiesWithScript<ParticleBurst>())
                if (IsUnder(burst, root)) burst.Burst();
        }

        private static bool IsUnder(Entity entity, Entity root)
        {
            // Walks up the parent chain, bounded to 16 hops.
            Entity parent = entity;
            // Checks the entity itself plus 15 ancestors, so deeper roots are not found. The bound
            // also ends the walk if a chain loops back on itself.
            for (int hops = 0; parent != null && hops < 16; hops++)
            {
                // Identity is decided by ID.
                if (parent.ID == root.ID) return true;
                parent = parent.Parent;
            }
            return false;
        }
    }
}
