/*
 * Checks the player controller's movement, abilities and weapons in rooms built by GameScene.Room,
 * with extra walls, collectibles, enemies and breakables. Each test starts the game with
 * GameScene.Start and drives keys through GameScene.Hold and World.Keys. Position and velocity are
 * read through GameScene.Where and GameScene.Body. The expected numbers come from a 2 units/s run,
 * a jump speed of 10, a fall speed clamp of 5, and gravity of 9.81 applied per 1/60 s step.
 */
using System.Linq;
using MercuryEngine;
using MercuryHost;
using TelmeNo;
using TelmeNo.Example;
using Xunit;
using Assert = Xunit.Assert;

public class GamePlayerTests
{
    /// <summary>
    /// Adds a wall whose left face is at x 3.5 - 0.5 = 3.
    /// </summary>
    private static void WallRoom(World x)
    {
        GameScene.Room(x);
        Scenes.Box(x, "Wall", 3.5f, 3f, 0.5f, 3f, Scenes.Wall);
    }

    [Fact]
    public void RunStopsAtWallsJumpsFromTheGroundOnlyAndFallsNoFasterThanTerminal()
    {
        World w = GameScene.Start(WallRoom);
        // 60 steps at 2 units/s reach x 2, and 30 more stop at 2.73 against the wall face at 3.
        GameScene.Hold(w, 60, KeyCode.D);
        Assert.Equal(2f, GameScene.Where.X, 2);
        GameScene.Hold(w, 30, KeyCode.D);
        Assert.Equal(2.73f, GameScene.Where.X, 2);

        // A jump sets vertical speed to 10, and by the next read one step of gravity, 9.81/60, has
        // been taken off.
        GameScene.Hold(w, 1, KeyCode.Space);
        w.Step();
        Assert.Equal(10f - 9.81f / 60f, GameScene.Body.Velocity.Y, 3);
        w.Step(40);
        Assert.True(GameScene.Body.Velocity.Y < 0f && GameScene.Where.Y > 0f);
        // In mid-air without the double jump, a second Space does not push upward.
        GameScene.Hold(w, 1, KeyCode.Space);
        w.Step();
        Assert.True(GameScene.Body.Velocity.Y < 0f);

        // Lets the player settle, holds Space for the given number of steps, and returns the
        // highest y over the next 120 steps. A short tap peaks between 2 and 3 and a long hold
        // between 4.5 and 5.5. After a 200-step hold, nothing rises in the measured window.
        float Apex(int held)
        {
            w.Step(60);
            GameScene.Hold(w, held, KeyCode.Space);
            float top = GameScene.Where.Y;
            for (int i = 0; i < 120; i++, w.Step())
                top = System.Math.Max(top, GameScene.Where.Y);
            return top;
        }
        Assert.InRange(Apex(1), 2f, 3f);
        Assert.InRange(Apex(60), 4.5f, 5.5f);
        Assert.Equal(0f, Apex(200), 2);

        // Near x 29.85 the player still counts as grounded and can jump.
        GameScene.Player.Translation = new Vector3(29.85f, 0f, 0f);
        w.Step(2);
        GameScene.Hold(w, 1, KeyCode.Space);
        w.Step();
        Assert.True(GameScene.Body.Velocity.Y > 9f);

        // Dropped from y 20 for 120 steps, the fall is held at 5 units/s, so the read value is -5
        // less one step of gravity.
        GameScene.Player.Translation = new Vector3(0f, 20f, 0f);
        w.Step(120);
        Assert.Equal(-5f - 9.81f / 60f, GameScene.Body.Velocity.Y, 3);
    }

    [Fact]
    public void AbilitiesWorkOnlyAfterTheirCollectibleAndTheHudFollows()
    {
        World w = GameScene.Start(x =>
        {
            WallRoom(x);
            // Collectibles sit at x -10, -15 and -20, each with its own collectibleType. The HUD
            // icons under Upgrades start hidden.
            string[] kinds = { "DoubleJump", "WallGrab", "Bomb" };
            for (int i = 0; i < kinds.Length; i++)
                x.AddScript<CollectibleTrigger>(Scenes.Box(x, kinds[i], -10f - 5f * i, 1f, 0.3f, 0.3f, Scenes.Zones, true).ID,
                    ("collectibleType", kinds[i]));
            Entity upgrades = Scenes.Make(x, "Upgrades", 0f, 0f);
            foreach (string icon in new[] { "BombUpgrade", "DoubleJumpUpgrade", "WallJumpUpgrade" })
                Scenes.Make(x, icon, 0f, 0f, upgrades);
            x.AddScript<Upgrades>(upgrades.ID);
        });
        w.Step(90);
        // Jumps, waits 40 steps into the fall, presses Space again, and returns the vertical speed
        // that follows.
        float DoubleJump()
        {
            GameScene.Player.Translation = new Vector3();
            w.Step(2);
            GameScene.Hold(w, 1, KeyCode.Space);
            w.Step(40);
            GameScene.Hold(w, 1, KeyCode.Space);
            w.Step();
            return GameScene.Body.Velocity.Y;
        }
        // Places the player beside the wall at y 3 and pushes into it for 20 steps. Without wall
        // grab the player slides below 2.5; with it, they stay at 3 with zero velocity.
        float GrabWall()
        {
            GameScene.Player.Translation = new Vector3(2.6f, 3f, 0f);
            GameScene.Body.Velocity = Vector2.Zero;
            GameScene.Hold(w, 20, KeyCode.D);
            return GameScene.Where.Y;
        }
        // Presses C and counts the bombs alive now.
        int Bombs()
        {
            GameScene.Hold(w, 1, KeyCode.C);
            return Entity.FindEntitiesWithScript<PlayerBomb>().Length;
        }

        Assert.True(DoubleJump() < 0f);
        Assert.True(GrabWall() < 2.5f);
        Assert.Equal(0, Bombs());
        Assert.False(w.Find("DoubleJumpUpgrade").ActiveSelf || w.Find("WallJumpUpgrade").ActiveSelf || w.Find("BombUpgrade").ActiveSelf);

        foreach (float x in new[] { -10f, -15f, -20f })
        {
            GameScene.Player.Translation = new Vector3(x, 0f, 0f);
            w.Step(2);
        }
        Assert.True(GameState.HasDoubleJump && GameState.HasWallGrab && GameState.HasBombs);
        Assert.True(w.Find("DoubleJumpUpgrade").ActiveSelf && w.Find("WallJumpUpgrade").ActiveSelf && w.Find("BombUpgrade").ActiveSelf);

        Assert.True(DoubleJump() > 4f);
        Assert.Equal(3f, GrabWall(), 2);
        Assert.Equal(Vector2.Zero, GameScene.Body.Velocity);
        // Space while holding D against the wall jumps away at x speed -2 and upward at more than
        // 4.
        w.Keys.Add(KeyCode.D);
        GameScene.Hold(w, 1, KeyCode.Space);
        w.Step();
        Assert.Equal(-2f, GameScene.Body.Velocity.X, 3);
        Assert.True(GameScene.Body.Velocity.Y > 4f);
        Assert.Equal(1, Bombs());
    }

    [Fact]
    public void BulletsLeaveTheGunInTheAimDirectionCoolDownExpireAndKillEnemies()
    {
        World w = GameScene.Start(x =>
        {
            GameScene.Room(x);
            x.AddScript<Enemy>(Scenes.Box(x, "Enemy", 6f, 0.5f, 0.4f, 0.5f).ID);
        });
        // Projectiles are found by script, so each call sees only those alive at that moment.
        PlayerProjectile[] Bullets() => Entity.FindEntitiesWithScript<PlayerProjectile>();
        w.Step(90);
        // The first shot spawns at (0.5,1) ahead of the player at the origin, and a second press
        // right away adds none. Within 40 steps the bullet reaches the enemy at x 6, and both are
        // removed.
        GameScene.Hold(w, 1, KeyCode.X);
        PlayerProjectile bullet = Bullets().Single();
        Assert.Equal((0.5f, 1f), (bullet.Translation.X, bullet.Translation.Y));
        GameScene.Hold(w, 1, KeyCode.X);
        Assert.Single(Bullets());
        w.Step(40);
        Assert.Empty(Bullets());
        Assert.Null(w.Find("Enemy"));

        w.Step(40);
        // Holding W aims up: the bullet appears at (0,2.2) turned 90 degrees, rises 10 units in 60
        // steps to 12.2, and is gone 190 steps later.
        GameScene.Hold(w, 1, KeyCode.W, KeyCode.X);
        bullet = Bullets().Single();
        Assert.Equal((0f, 2.2f, 90f), (bullet.Translation.X, bullet.Translation.Y, bullet.GetComponent<TransformComponent>().RotationDegrees.Z));
        w.Step(60);
        Assert.Equal(12.2f, bullet.Translation.Y, 1);
        w.Step(190);
        Assert.Empty(Bullets());
    }

    [Fact]
    public void BombsCountDownExplodeShakeAndDestroyWhatIsInRange()
    {
        World w = GameScene.Start(x =>
        {
            GameScene.Room(x);
            Entity block = Scenes.Box(x, "Breakable", 1.2f, 0.5f, 0.3f, 0.5f, Scenes.Wall);
            x.AddScript<Breakable>(block.ID);
            // The breakable block at x 1.2 bursts into particles, with a count bounded by 4 and 8,
            // when destroyed.
            x.AddScript<ParticleBurst>(block.ID, ("particlePrefab", Scenes.ParticlePrefab), ("minParticles", 4), ("maxParticles", 8));
            x.AddScript<Enemy>(Scenes.Box(x, "Near", -1f, 0.5f, 0.4f, 0.5f).ID);
            x.AddScript<Enemy>(Scenes.Box(x, "Far", 5f, 0.5f, 0.4f, 0.5f).ID);
        });
        GameState.HasBombs = true;
        CameraShake.Clear();
        // The bomb shows the "N/A" animation for 110 steps and explodes by step 122. The explosion
        // shakes the camera and destroys the block and the enemy at -1, but not the enemy at 5.
        GameScene.Hold(w, 1, KeyCode.C);
        PlayerBomb bomb = Entity.FindEntitiesWithScript<PlayerBomb>().Single();
        w.Step(110);
        Assert.NotNull(w.Find("Breakable"));
        Assert.Equal("N/A", bomb.As<SpriteAnimator>().CurrentAnimation);

        w.Step(12);
        Assert.Equal("BombExplode", bomb.As<SpriteAnimator>().CurrentAnimation);
        Assert.NotEqual(Vector2.Zero, CameraShake.Offset);
        Assert.Null(w.Find("Breakable"));
        // The burst spawns between 4 and 7 particles, so the count never reaches maxParticles 8.
        Assert.InRange(Entity.FindEntitiesWithScript<Particle>().Length, 4, 7);
        Assert.Null(w.Find("Near"));
        Assert.NotNull(w.Find("Far"));
        // The bomb entity itself is gone 31 steps after the explosion check.
        w.Step(31);
        Assert.False(bomb.Exists);
    }
}
