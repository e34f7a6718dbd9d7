/*
 * Drives gameplay scripts end to end by building small scenes in a World through GameScene.Start,
 * advancing frames with Step and asserting on transforms, audio components and the log. Each test
 * builds its scene in a lambda, then steps to frame counts picked just before and after a
 * behaviour should happen. Static state such as LevelController.DoUpdates, CameraShake and
 * GameState.MusicVolume is set or cleared inside the tests that depend on it.
 */
using System.Linq;
using MercuryEngine;
using MercuryHost;
using TelmeNo;
using TelmeNo.Example;
using Xunit;
using Assert = Xunit.Assert;

public class GameWorldTests
{
    /// <summary>
    /// Lays a Ground platform at left + 2, an optional Pillar wall standing on it and an optional
    /// small Ledge wall at left + 4.4, below the crawler's height of 2, then spawns a T at left + 1
    /// and returns its script.
    /// </summary>
    private static Crawler Crawler<T>(World x, float left, bool wallAhead, bool wallBelowCorner) where T : Crawler, new()
    {
        Scenes.Box(x, "Platform", left + 2f, 1f, 2f, 1f, Scenes.Ground);
        if (wallAhead)
            Scenes.Box(x, "Pillar", left + 3.25f, 2.5f, 0.25f, 0.5f, Scenes.Wall);
        if (wallBelowCorner)
            Scenes.Box(x, "Ledge", left + 4.4f, 1.3f, 0.2f, 0.15f, Scenes.Wall);
        return x.AddScript<T>(Scenes.Make(x, typeof(T).Name, left + 1f, 2f).ID);
    }

    [Fact]
    public void CrawlersTurnOuterAndInnerCornersAndHeavyOnesSkipTheWallTestWhileWaiting()
    {
        // Filled inside the scene builder so the assertions can reach the scripts after Start
        // returns.
        Crawler outer = null, inner = null, light = null, heavy = null, back = null;
        World w = GameScene.Start(x =>
        {
            // Set inside the builder so the flag is already on when the first frame runs.
            LevelController.DoUpdates = true;
            // The four scenarios sit 20 units apart, so each crawler only meets its own geometry.
            outer = Crawler<Crawler>(x, 0f, false, false);
            inner = Crawler<Crawler>(x, 20f, true, false);
            light = Crawler<Crawler>(x, 40f, false, true);
            heavy = Crawler<HeavyCrawler>(x, 60f, false, true);
            Scenes.Box(x, "Long", 83f, 1f, 3f, 1f, Scenes.Ground);
            Scenes.Box(x, "Post", 83.25f, 2.5f, 0.25f, 0.5f, Scenes.Wall);
            // This crawler walks counter-clockwise toward the Post, which sits left of it.
            back = x.AddScript<Crawler>(Scenes.Make(x, "Back", 85f, 2f).ID, ("walkDirection", "CounterClockwise"));
        }, "Crawl");
        // Rotation about Z in degrees: 90 after turning up a wall, 270 after a counter-clockwise
        // or outer turn.
        float Z(Crawler c) => c.GetComponent<TransformComponent>().RotationDegrees.Z;

        // The 200-frame cap ends the loop even if the crawler never turns.
        while (Z(inner) == 0f && w.FrameCount < 200)
            w.Step();
        Assert.Equal(90f, Z(inner), 2);
        Assert.Equal(22.4f + 0.186f, inner.Translation.X, 1);
        Assert.Equal(270f, Z(back), 2);
        Assert.InRange(back.Translation.X, 83.5f, 84f);
        // After turning, 10 more frames must lift the inner crawler more than 0.3 up the pillar.
        float climb = inner.Translation.Y;
        w.Step(10);
        Assert.True(inner.Translation.Y > climb + 0.3f);

        while (Z(heavy) == 0f && w.FrameCount < 200)
            w.Step();
        Assert.Equal(270f, Z(heavy), 2);
        Assert.Equal(270f, Z(outer), 2);
        // The light crawler sees the ledge wall and does not turn, yet it has still travelled more
        // than 0.4 further than the heavy one, once the 20-unit offset is removed.
        Assert.Equal(0f, Z(light));
        Assert.True(light.Translation.X > heavy.Translation.X - 20f + 0.4f);
        w.Step(10);
        // After an outer turn both crawlers head down below the platform top.
        Assert.True(outer.Translation.Y < 1.8f);
        Assert.True(heavy.Translation.Y < 1.8f);
    }

    [Fact]
    public void CameraFollowsWithDeadZoneDampingLookaheadAndShake()
    {
        // Camera starts at (5, 5) following Target with xDamping 0.5; Lead follows Runner with 0.5
        // lookahead, no dead zone and no x damping.
        World w = GameScene.Start(x =>
        {
            Scenes.Make(x, "Target", 0f, 0f);
            Scenes.Make(x, "Runner", 0f, 0f);
            x.AddScript<FollowCamera>(Scenes.Make(x, "Camera", 5f, 5f).ID, ("targetName", "Target"), ("xDamping", 0.5f), ("yDamping", 0f));
            x.AddScript<FollowCamera>(Scenes.Make(x, "Lead", 0f, 0f).ID, ("targetName", "Runner"), ("lookaheadTime", 0.5f),
                ("deadZoneWidth", 0f), ("xDamping", 0f));
        }, "Cam");
        // Clears any shake left by another test.
        CameraShake.Clear();
        w.Step();
        Entity camera = w.Find("Camera"), target = w.Find("Target"), runner = w.Find("Runner"), lead = w.Find("Lead");
        // The first step puts the camera on its target despite damping.
        Assert.Equal((0f, 0f), (camera.Translation.X, camera.Translation.Y));

        target.Translation = new Vector3(0.8f, 0f, 0f);
        w.Step();
        // A 0.8 move stays inside the dead zone, so the camera holds still.
        Assert.Equal(0f, camera.Translation.X);
        target.Translation = new Vector3(3f, 0f, 0f);
        w.Step();
        // An exponential approach: 2 × (1 − e^(−1/30)) ≈ 0.0656 after one frame.
        Assert.Equal(2f * (1f - System.MathF.Exp(-1f / 30f)), camera.Translation.X, 4);

        runner.Translation = new Vector3(0.1f, 0f, 0f);
        w.Step();
        // 3.1 = 0.1 position plus 0.5 lookahead times the 6 units/s of a 0.1 move in a 1/60 s
        // frame.
        Assert.Equal(3.1f, lead.Translation.X, 3);

        CameraShake.Shake(1f, 5f, 0.5f, 0.01f);
        w.Step(2);
        Vector3 shaken = lead.Translation;
        Assert.InRange(shaken.X - 0.1f, -0.1f, 0.1f);
        Assert.InRange(shaken.Y, -0.2f, 0.2f);
        Assert.NotEqual(0f, shaken.Y);
        w.Step(200);
        // After 200 frames the shake has ended and the still runner gives no lookahead.
        Assert.Equal((0.1f, 0f), (lead.Translation.X, lead.Translation.Y));
    }

    /// <summary>
    /// One SoundManager with three effect voices and a music source, each child carrying an
    /// AudioSourceComponent; both the Menu and Cave scenes use it.
    /// </summary>
    private static void SoundRig(World x)
    {
        Entity sound = Scenes.Make(x, "SoundManager", 0f, 0f);
        foreach (string voice in new[] { "Voice1", "Voice2", "Voice3", "MusicA" })
            Scenes.Make(x, voice, 0f, 0f, sound, 0, "", typeof(AudioSourceComponent));
        x.AddScript<SoundManager>(sound.ID);
    }

    [Fact]
    public void SoundRoundRobinsEffectsAndPlaysTheFrozenScenesSongs()
    {
        World w = GameScene.Start(SoundRig, "Menu");
        ulong[] voices = { w.Find("Voice1").ID, w.Find("Voice2").ID, w.Find("Voice3").ID };
        // Five names go in, but only four one-shots come out, and they cycle Voice1, Voice2,
        // Voice3, Voice1.
        foreach (string effect in new[] { "Pew", "Ouch", "Nope", "Die", "Quake" })
            SoundManager.Play(effect);
        Assert.Equal(new[] { voices[0], voices[1], voices[2], voices[0] }, w.OneShots.Select(s => s.Entity));
        Assert.Equal(new[] { 101UL, 102UL, 103UL, 104UL }, w.OneShots.Select(s => s.Clip));

        AudioSourceComponent music = w.Find("MusicA").GetComponent<AudioSourceComponent>();
        GameState.MusicVolume = 0.5f;
        Assert.True(SoundManager.PlayMusic("Journey", true, 1f));
        // With MusicVolume 0.5 the track sits at 0.25 after 30 frames.
        w.Step(30);
        Assert.Equal(202UL, music.Clip);
        Assert.Equal(0.25f, music.Volume, 4);
        SoundManager.SetMusicVolume(0.2f);
        w.Step(40);
        Assert.Equal(0.2f, music.Volume);

        // Loading Cave rebuilds the rig, so PlayMusic must accept only that scene's song names.
        w.RegisterScene("Cave", SoundRig);
        w.LoadScene("Cave");
        Assert.False(SoundManager.PlayMusic("Nope"));
        Assert.True(SoundManager.PlayMusic("Caverns"));
        Assert.True(music.IsPlaying);
        Assert.Equal(203UL, music.Clip);

        music.Stop();
        // At 0.5 s per step the stopped music stays silent for 59 steps and is playing again
        // within the next 62, with one of the three song clips.
        w.DeltaTime = 0.5f;
        w.Step(59);
        Assert.False(music.IsPlaying);
        w.Step(62);
        Assert.True(music.IsPlaying);
        Assert.Contains(music.Clip, new[] { 201UL, 202UL, 203UL });
    }

    [Fact]
    public void SpriteAnimationsChainHideUnknownNamesAndRunTheSpecialNames()
    {
        // The ClipAssets string mixes "; " and ";" separators, so both spacings must parse.
        SpriteAnimator Dummy(World x, string name) => x.AddScript<SpriteAnimator>(Scenes.Make(x, name, 9f, 0f).ID,
            ("ClipAssets", "Player.IdleRight; Player.IdleLeft;Player.DyingRight;Bomb.Explode"), ("DefaultAnimation", "IdleRight"));
        World w = GameScene.Start(x =>
        {
            GameScene.Room(x);
            foreach (string name in new[] { "Dummy", "Resetter", "Dier" })
            {
                SpriteAnimator dummy = Dummy(x, name);
                Scenes.Make(x, "Sprite", 0f, 0f, dummy, 0, "", typeof(SpriteComponent), typeof(SpriteAnimationComponent));
            }
        });
        Entity sprite = w.Find("Dummy").GetChild(0);
        SpriteComponent renderer = sprite.GetComponent<SpriteComponent>();
        SpriteAnimationComponent flipbook = sprite.GetComponent<SpriteAnimationComponent>();
        SpriteAnimator dummy = w.Find("Dummy").As<SpriteAnimator>();
        Assert.Equal(("IdleRight", 301UL, 4, true), (dummy.CurrentAnimation, renderer.Texture, flipbook.Columns, flipbook.Playing));
        // The child sprite starts at scale (1, 2) and height 1.
        Assert.Equal((1f, 2f, 1f), (sprite.Scale.X, sprite.Scale.Y, sprite.Translation.Y));

        dummy.SetAnimation("IdleLeft");
        // The left-facing clip flips the sprite by negating Scale.X.
        Assert.Equal(-1f, sprite.Scale.X);
        dummy.SetAnimation("Moonwalk");
        Assert.Contains(w.Log, l => l.Message == "Failed to find animation: Moonwalk on Dummy");
        // An unknown name logs, clears the texture, disables the renderer and reports "N/A".
        Assert.Equal((0UL, false, "N/A"), (renderer.Texture, renderer.Enabled, dummy.CurrentAnimation));

        // The bomb clip destroys its entity between frame 29 and frame 31.
        dummy.SetAnimation("BombExplode");
        w.Step(29);
        Assert.True(dummy.Exists);
        w.Step(2);
        Assert.False(dummy.Exists);

        LevelController.Instance.SetCheckpoint(2f, 0f);
        GameScene.Player.Translation = new Vector3(-3f, 0f, 0f);
        // RESET_LEVEL reloads the level, so the destroyed Dummy exists again and the player is
        // back at the checkpoint's x of 2.
        w.Find("Resetter").As<SpriteAnimator>().SetAnimation("RESET_LEVEL");
        w.Step(17);
        Assert.NotNull(w.Find("Dummy"));
        Assert.Equal(2f, GameScene.Where.X);

        w.Step(16);
        GameScene.Player.Translation = new Vector3(-3f, 0f, 0f);
        // Dying keeps DoUpdates on for at least 59 frames, then returns the player to the
        // checkpoint by frame 79.
        w.Find("Dier").As<SpriteAnimator>().SetAnimation("DyingRight");
        w.Step(59);
        Assert.True(LevelController.DoUpdates);
        w.Step(20);
        Assert.Equal(2f, GameScene.Where.X);
    }

    [Fact]
    public void ParticlesExpireAndBouncePathsGoBackAndForth()
    {
        World w = GameScene.Start(x =>
        {
            LevelController.DoUpdates = true;
            x.AddScript<BouncePath>(Scenes.Make(x, "Platform", 0f, 0f).ID, ("wanderDistance", 2f), ("wanderTime", 1f));
        }, "Bounce");
        Entity platform = w.Find("Platform");
        // The platform moves at 4 units/s between −2 and 2; 0.5 + 16/60 of a sweep gives ≈1.067,
        // 14 more frames reach 2, and 30 after that return to 0.
        Assert.Equal(-2f + 4f * (0.5f + 16f / 60f), platform.Translation.X, 3);
        w.Step(14);
        Assert.Equal(2f, platform.Translation.X, 1);
        w.Step(30);
        Assert.Equal(0f, platform.Translation.X, 1);

        // The particle falls past −10 and is gone between frame 179 and frame 181.
        Entity particle = new Prefab(Scenes.ParticlePrefab).Instantiate();
        w.Step(179);
        Assert.True(particle.Exists);
        Assert.True(particle.Translation.Y < -10f);
        w.Step(2);
        Assert.False(particle.Exists);
    }
}
