/*
 * Builds the game's worlds in code. Start opens a world on the Assets folder beside the executable
 * with three named layers, then registers the Menu and TutorialHub builders and three prefabs.
 * Both scenes run BuildCommon first, which sets up the game manager with its menu, the HUD, sound,
 * level controller, dialog and camera; the hub then adds its geometry, player and triggers. Every
 * entity goes through Make, and Box adds a configured box collider. Scripts are attached by type,
 * with name and value pairs for their settings.
 */
using System;
using System.Linq;
using MercuryEngine;
using MercuryHost;

namespace TelmeNo.Example
{
    /// <summary>
    /// The game's scenes and prefabs, built in code on the stand-in engine as the engine would read
    /// them from its scene files.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// A layer number is its index here, so Ground (1) and Wall (2) name "Ground" and "Wall";
        /// Zones (3) lies past the end, and the host's LayerToName gives an empty string for it.
        /// </summary>
        public static readonly string[] Layers = { "Default", "Ground", "Wall" };
        public const int Ground = 1, Wall = 2;
        /// <summary>An unnamed layer that the player's blocking rays do not see: trigger zones and bullets.</summary>
        public const int Zones = 3;
        /// <summary>
        /// CreatePrefab registers each prefab under one of these ids, and the same ids are handed
        /// to PlayerController and ParticleBurst so they can spawn them.
        /// </summary>
        public const ulong BulletPrefab = 1001, BombPrefab = 1002, ParticlePrefab = 1003;

        /// <summary>
        /// Resolved against the executable's folder rather than the working directory, so
        /// BuildPlayer finds Data/animations.txt however the game is started.
        /// </summary>
        public static string AssetRoot => System.IO.Path.Combine(AppContext.BaseDirectory, "Assets");

        /// <summary>Starts a world on the game's assets with its scenes and prefabs registered.</summary>
        public static World Start()
        {
            World world = World.Start(AssetRoot, Layers);
            world.RegisterScene("Menu", BuildMenu);
            world.RegisterScene("TutorialHub", BuildHub);
            RegisterPrefabs(world);
            return world;
        }

        public static Entity Make(World w, string name, float x, float y, Entity parent = null, int layer = 0, string tag = "", params Type[] components)
        {
            // A missing parent becomes id 0, which is also the host's id for "no entity", so the
            // entity goes to the root; the listed components are created along with it.
            var e = new Entity(w.CreateEntity(name, parent?.ID ?? 0, tag, layer, true, components));
            // Translation is relative to the parent, since the host keeps world position
            // separately, so x and y on a child are offsets from its owner, as with the gun
            // points.
            e.Translation = new Vector3(x, y, 0f);
            return e;
        }

        /// <summary>A box collider with half extents (hx, hy), its centre offset by (ox, oy).</summary>
        public static Entity Box(World w, string name, float x, float y, float hx, float hy, int layer = 0, bool trigger = false,
            Entity parent = null, string tag = "", float ox = 0f, float oy = 0f)
        {
            Entity e = Make(w, name, x, y, parent, layer, tag, typeof(BoxCollider2DComponent));
            BoxCollider2DComponent box = e.GetComponent<BoxCollider2DComponent>();
            (box.Size, box.Offset, box.IsTrigger) = (new Vector2(hx, hy), new Vector2(ox, oy), trigger);
            return e;
        }

        private static void RegisterPrefabs(World w)
        {
            // The bullet is a trigger of half size 0.1 on Zones, tagged PlayerProjectile, with no
            // body or sprite.
            var bullet = new Entity(w.CreatePrefab(BulletPrefab, "Bullet", "PlayerProjectile", Zones, typeof(BoxCollider2DComponent)));
            (bullet.GetComponent<BoxCollider2DComponent>().Size, bullet.GetComponent<BoxCollider2DComponent>().IsTrigger) = (new Vector2(0.1f, 0.1f), true);
            w.AddScript<PlayerProjectile>(bullet.ID);

            var bomb = new Entity(w.CreatePrefab(BombPrefab, "Bomb"));
            // The bomb has no collider: it gets the Sprite child, a SpriteAnimator given the
            // Bomb.Explode clip, and PlayerBomb.
            Sprite(w, bomb);
            w.AddScript<SpriteAnimator>(bomb.ID, ("ClipAssets", "Bomb.Explode"));
            w.AddScript<PlayerBomb>(bomb.ID);

            var particle = new Entity(w.CreatePrefab(ParticlePrefab, "Particle", "", 0, typeof(Rigidbody2DComponent)));
            particle.GetComponent<Rigidbody2DComponent>().BodyType = Rigidbody2DComponent.Body_Type.Dynamic;
            w.AddScript<Particle>(particle.ID);
        }

        /// <summary>
        /// Adds a child named "Sprite" at its owner's origin that holds both sprite components;
        /// SpriteAnimator is always put on the owner, not on this child.
        /// </summary>
        private static void Sprite(World w, Entity owner) =>
            Make(w, "Sprite", 0f, 0f, owner, 0, "", typeof(SpriteComponent), typeof(SpriteAnimationComponent));

        /// <summary>What every scene has: game manager with menu, HUD, sound, level controller, dialog and camera.</summary>
        private static void BuildCommon(World w, bool menu)
        {
            Entity gm = Make(w, "GameManager", 0f, 0f);
            Entity canvas = Make(w, "MenuCanvas", 0f, 0f, gm, 0, "", typeof(CanvasComponent));
            // Each listener targets the GameManager entity by method name, so Start calls
            // StartGame, Menu calls Menu and Exit Game calls ExitGame.
            foreach ((string name, string method) in new[] { ("Start", "StartGame"), ("Menu", "Menu"), ("Exit Game", "ExitGame") })
                Make(w, name, 0f, 0f, canvas, 0, "", typeof(UIButtonComponent)).GetComponent<UIButtonComponent>().AddListener(gm, method);
            foreach (string name in new[] { "SoundSlider", "MusicSlider" })
            {
                UISliderComponent slider = Make(w, name, 0f, 0f, canvas, 0, "", typeof(UISliderComponent)).GetComponent<UISliderComponent>();
                (slider.MinValue, slider.MaxValue) = (0f, 1f);
            }
            // Only BuildMenu passes true here; the hub passes false.
            w.AddScript<GameManager>(gm.ID, ("activateMenuOnStart", menu));

            Entity hud = Make(w, "ScreenCanvas", 0f, 0f, null, 0, "", typeof(CanvasComponent));
            Entity hitBar = Make(w, "HitBar", 0f, 0f, hud);
            // FillAmount 1 starts the inner bar full.
            Make(w, "InnerBar", 0f, 0f, hitBar, 0, "", typeof(UIImageComponent)).GetComponent<UIImageComponent>().FillAmount = 1f;
            w.AddScript<HitBar>(hitBar.ID);
            Entity upgrades = Make(w, "Upgrades", 0f, 0f, hud);
            foreach (string icon in new[] { "BombUpgrade", "DoubleJumpUpgrade", "WallJumpUpgrade" })
                Make(w, icon, 0f, 0f, upgrades, 0, "", typeof(UIImageComponent));
            w.AddScript<Upgrades>(upgrades.ID);

            Entity sound = Make(w, "SoundManager", 0f, 0f);
            foreach (string voice in new[] { "Voice1", "Voice2", "Voice3", "MusicA" })
                Make(w, voice, 0f, 0f, sound, 0, "", typeof(AudioSourceComponent));
            w.AddScript<SoundManager>(sound.ID);

            Entity level = Make(w, "LevelController", 0f, 0f);
            Entity fade = Make(w, "FadePanel", 0f, 0f, level, 0, "", typeof(UIImageComponent));
            fade.GetComponent<UIImageComponent>().Color = new Color(0f, 0f, 0f, 1f);
            w.AddScript<LevelController>(level.ID);

            Entity dialog = Make(w, "ShowDialog", 0f, 0f);
            Entity panel = Make(w, "DialogPanel", 0f, 0f, dialog, 0, "", typeof(UIImageComponent));
            Make(w, "DialogText", 0f, 0f, panel, 0, "", typeof(UITextComponent));
            w.AddScript<ShowDialog>(dialog.ID);

            Entity camera = Make(w, "Main Camera", 0f, 0f, null, 0, "", typeof(CameraComponent));
            camera.GetComponent<CameraComponent>().OrthographicSize = 10f;
            // Only the hub camera gets FollowCamera; the menu camera has no script.
            if (!menu)
                w.AddScript<FollowCamera>(camera.ID);
        }

        public static void BuildMenu(World w) => BuildCommon(w, true);

        /// <summary>
        /// The hub: a floor from x -15 to 45 with its top at y -8, walls at both ends, and along
        /// the way the three collectibles, a checkpoint, a dialog, an enemy, a crawler circling a floating
        /// ledge, spikes, a
        /// breakable block and the ship.
        /// </summary>
        public static void BuildHub(World w)
        {
            BuildCommon(w, false);
            Box(w, "Floor", 15f, -8.5f, 30f, 0.5f, Ground);
            // Each wall has a half height of 6 around y -3, so it rises from -9 to 3; the west
            // wall spans x -16 to -15 and the east wall 45 to 46, just beyond the floor's ends.
            Box(w, "WestWall", -15.5f, -3f, 0.5f, 6f, Wall);
            Box(w, "EastWall", 45.5f, -3f, 0.5f, 6f, Wall);
            // The player's box is offset upward by its half height of 1, so with the origin at y
            // -8 the collider spans -8 to -6 and rests on the floor top.
            BuildPlayer(w, "Player", -7f, -8f);

            string[] kinds = { "DoubleJump", "WallGrab", "Bomb" };
            for (int i = 0; i < kinds.Length; i++)
            {
                // The pickups sit at x -4, -2 and 0 as 0.6 square triggers from y -7.8 to -7.2;
                // kinds[i] sets both the type and an event name such as HubDoubleJump.
                Entity pickup = Box(w, kinds[i] + "Collectible", -4f + 2f * i, -7.5f, 0.3f, 0.3f, Zones, true);
                w.AddScript<CollectibleTrigger>(pickup.ID, ("collectibleType", kinds[i]), ("EventName", "Hub" + kinds[i]));
            }

            Entity checkpoint = Box(w, "Checkpoint", 4f, -7f, 0.3f, 1f, Zones, true);
            Sprite(w, checkpoint);
            w.AddScript<SpriteAnimator>(checkpoint.ID, ("ClipAssets", "Checkpoint.Active"));
            w.AddScript<CheckpointTrigger>(checkpoint.ID);

            Entity sign = Box(w, "WelcomeSign", 6f, -7f, 0.3f, 1f, Zones, true);
            w.AddScript<DialogTrigger>(sign.ID, ("message", "Welcome to TelmeNo: the ship waits at the end"), ("EventName", "HubWelcome"));

            w.AddScript<Enemy>(Box(w, "Enemy", 10f, -7.5f, 0.4f, 0.5f).ID);

            Box(w, "Ledge", 16f, -5.5f, 1f, 0.5f, Ground);
            // The crawler's box (half 0.25, offset up 0.25) runs from y -5 to -4.5, so it sits on
            // the top of the ledge, which spans x 15 to 17 at y -5; the crawler carries both
            // Crawler and Enemy.
            Entity crawler = Box(w, "Crawler", 15.5f, -5f, 0.25f, 0.25f, 0, false, null, "", 0f, 0.25f);
            w.AddScript<Crawler>(crawler.ID, ("moveSpeed", 1f));
            w.AddScript<Enemy>(crawler.ID);

            // The spikes span y -8 to -7.7, with their base on the floor top.
            w.AddScript<Spikes>(Box(w, "Spikes", 22f, -7.85f, 0.5f, 0.15f).ID);

            // The block covers x 25.5 to 26.5 and y -8 to -6 on Wall; ParticleBurst gets the
            // particle prefab id and a range of 4 to 8 particles.
            Entity block = Box(w, "Breakable", 26f, -7f, 0.5f, 1f, Wall);
            w.AddScript<Breakable>(block.ID);
            w.AddScript<ParticleBurst>(block.ID, ("particlePrefab", ParticlePrefab), ("minParticles", 4), ("maxParticles", 8));

            w.AddScript<ShipDeparture>(Box(w, "Ship", 40f, -7f, 1f, 1f, Zones, true).ID);
        }

        /// <summary>The player: body, box, controller and animator with its sprite and gun points.</summary>
        public static Entity BuildPlayer(World w, string name, float x, float y)
        {
            // The player's origin is at its feet: half size 0.25 by 1, offset up by 1, gives a 0.5
            // by 2 box from local y 0 to 2.
            Entity player = Box(w, name, x, y, 0.25f, 1f, 0, false, null, "Player", 0f, 1f);
            player.AddComponent<Rigidbody2DComponent>();
            // A dynamic body with gravity scale 1 and fixed rotation, so gravity pulls the player
            // and collisions cannot spin it.
            Rigidbody2DComponent body = player.GetComponent<Rigidbody2DComponent>();
            (body.BodyType, body.GravityScale, body.FixedRotation) = (Rigidbody2DComponent.Body_Type.Dynamic, 1f, true);
            Sprite(w, player);
            // The gun points are empty children: the side points sit at y 1, which is mid-box, the
            // diagonal points at 1.6 and 0.4, and GunPointUp at 2.2, just above the head at 2.
            foreach ((string point, float gx, float gy) in new[] { ("GunPointRight", 0.5f, 1f), ("GunPointRightUp", 0.4f, 1.6f),
                ("GunPointRightDown", 0.4f, 0.4f), ("GunPointLeft", -0.5f, 1f), ("GunPointLeftUp", -0.4f, 1.6f),
                ("GunPointLeftDown", -0.4f, 0.4f), ("GunPointUp", 0f, 2.2f) })
                Make(w, point, gx, gy, player);
            // Keeps the text before the first '|' of every line in Data/animations.txt that starts
            // with "Player.", joined by ';', so a line "Player.Run|..." adds "Player.Run"; if the
            // file is missing, this throws while the scene is being built.
            string clips = string.Join(";", System.IO.File.ReadAllLines(System.IO.Path.Combine(AssetRoot, "Data/animations.txt"))
                .Where(l => l.StartsWith("Player.")).Select(l => l.Split('|')[0]));
            w.AddScript<PlayerController>(player.ID, ("BulletProjectilePrefab", BulletPrefab), ("BombPrefab", BombPrefab));
            w.AddScript<SpriteAnimator>(player.ID, ("ClipAssets", clips), ("DefaultAnimation", "IdleRight"));
            return player;
        }
    }
}
