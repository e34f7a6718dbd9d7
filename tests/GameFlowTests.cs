/*
 * Drives the TelmeNo example game end to end through a World built by Scenes.Start or
 * GameScene.Start. Keys are fed with GameScene.Hold, clicks with World.Click and frames with
 * World.Step. Progress is read from GameState, LevelController and the player exposed by
 * GameScene. The tests therefore cover both per-scene entities and the state that outlives scene
 * loads: volumes, abilities, checkpoints, hit points and finished events. Timings count 1/60 s
 * steps; a level fade takes about 15 steps each way, and the player walks 2 units per second.
 */
using System.Linq;
using MercuryEngine;
using MercuryHost;
using TelmeNo;
using TelmeNo.Example;
using Xunit;
using Assert = Xunit.Assert;

public class GameFlowTests
{
    [Fact]
    public void MenuPlaysTitleStartsTheHubPausesAndExits()
    {
        World w = Scenes.Start();
        w.LoadScene("Menu");
        // MusicA belongs to the menu, and one step starts clip 201 at a near-silent volume.
        AudioSourceComponent music = w.Find("MusicA").GetComponent<AudioSourceComponent>();
        w.Step();
        Assert.True(music.IsPlaying);
        Assert.Equal(201UL, music.Clip);
        Assert.True(music.Volume < 0.05f);

        // The sliders write GameState's volumes. After 80 steps the music has risen to the music
        // volume, and Voice1 uses the sound volume.
        w.Find("MusicSlider").GetComponent<UISliderComponent>().Value = 0.2f;
        w.Find("SoundSlider").GetComponent<UISliderComponent>().Value = 0.3f;
        w.Step(80);
        Assert.Equal((0.3f, 0.2f), (GameState.SoundVolume, GameState.MusicVolume));
        Assert.Equal(0.2f, music.Volume);
        Assert.Equal(0.3f, w.Find("Voice1").GetComponent<AudioSourceComponent>().Volume);

        // Space on the title menu hides its canvas and starts the game. The loop waits up to 200
        // steps for the hub, where the player appears at (-7,-8) and the music entity survives the
        // load.
        GameScene.Hold(w, 1, KeyCode.Space);
        Assert.False(w.Find("MenuCanvas").ActiveSelf);
        for (int i = 0; i < 200 && w.ActiveScene != "TutorialHub"; i++)
            w.Step();
        Assert.Equal("TutorialHub", w.ActiveScene);
        Assert.Equal((-7f, -8f), (GameScene.Where.X, GameScene.Where.Y));
        Assert.True(music.Entity.Exists);

        // After 130 steps the fade-in has ended and DoUpdates is on. Escape then pauses: it shows
        // MenuCanvas, hides ScreenCanvas and turns updates off, so holding D for 30 steps leaves x
        // at -7.
        w.Step(130);
        Assert.True(LevelController.DoUpdates);
        GameScene.Hold(w, 1, KeyCode.Escape);
        Assert.True(w.Find("MenuCanvas").ActiveSelf);
        Assert.False(w.Find("ScreenCanvas").ActiveSelf);
        Assert.False(LevelController.DoUpdates);
        GameScene.Hold(w, 30, KeyCode.D);
        Assert.Equal(-7f, GameScene.Where.X);
        // A second Escape resumes the game. 90 steps at 2 units/s carry the player 3 units to -4,
        // and walking that stretch of the hub leaves HasDoubleJump set.
        GameScene.Hold(w, 1, KeyCode.Escape);
        Assert.True(LevelController.DoUpdates);
        GameScene.Hold(w, 90, KeyCode.D);
        Assert.Equal(-4f, GameScene.Where.X, 2);
        Assert.True(GameState.HasDoubleJump);
        // The pause menu's Menu button closes MenuCanvas.
        w.Click(w.Find("Menu").ID);
        Assert.False(w.Find("MenuCanvas").ActiveSelf);

        // Reopening the pause menu and pressing Space neither shows the title menu nor drops the
        // double jump.
        GameScene.Hold(w, 1, KeyCode.Escape);
        GameScene.Hold(w, 1, KeyCode.Space);
        Assert.False(w.Find("MenuCanvas").ActiveSelf);
        Assert.Equal("TutorialHub", w.ActiveScene);
        Assert.True(GameState.HasDoubleJump);

        // Exit Game in the pause menu and Q on the title menu both request exit.
        GameScene.Hold(w, 1, KeyCode.Escape);
        w.Click(w.Find("Exit Game").ID);
        Assert.True(w.ExitRequested);

        w = Scenes.Start();
        w.LoadScene("Menu");
        GameScene.Hold(w, 1, KeyCode.Q);
        Assert.True(w.ExitRequested);
    }

    [Fact]
    public void LevelsFadeChangeTransferResetAndReturnToTheCheckpoint()
    {
        World w = Scenes.Start();
        // Room is the plain test room. Cave adds a zone trigger at x 3 that transfers the player
        // to Room at (-2,0).
        w.RegisterScene("Room", x => GameScene.Room(x));
        w.RegisterScene("Cave", x =>
        {
            GameScene.Room(x);
            x.AddScript<Transfer>(Scenes.Box(x, "Exit", 3f, 1f, 0.3f, 1f, Scenes.Zones, true).ID,
                ("DestinationScene", "Room"), ("DestinationPosition", new Vector2(-2f, 0f)));
        });
        w.LoadScene("Room");
        UIImageComponent fade = w.Find("FadePanel").GetComponent<UIImageComponent>();
        // The fade panel starts opaque and loses about 1/15 alpha per step: 0.6 after 6 steps and
        // 0 by step 16. Updates resume only once the panel is clear.
        w.Step(6);
        Assert.Equal(0.6f, fade.Color.A, 2);
        Assert.False(LevelController.DoUpdates);
        w.Step(10);
        Assert.Equal(0f, fade.Color.A);
        Assert.True(LevelController.DoUpdates);

        // An empty scene name is refused with a warning and does not start a fade.
        LevelController.Instance.ChangeToScene("", Vector2.Zero);
        Assert.Contains(w.Log, l => l.Level == "Warn" && l.Message == "ChangeToScene with no scene name");
        Assert.True(LevelController.DoUpdates);

        // The checkpoint is set in the current scene at x 4. Changing to Cave fades out (alpha 0.4
        // after 6 steps, updates off), and the load lands about 16 steps in with the player at the
        // requested x 1.
        LevelController.Instance.SetCheckpoint(4f, 0f);
        LevelController.Instance.ChangeToScene("Cave", new Vector2(1f, 0f));
        w.Step(6);
        Assert.False(LevelController.DoUpdates);
        Assert.Equal(0.4f, fade.Color.A, 2);
        w.Step(11);
        Assert.Equal("Cave", w.ActiveScene);
        Assert.Equal(1f, GameScene.Where.X);

        // Once the Cave fade-in ends, 60 steps of D move the player 2 units to the exit at x 3,
        // and the transfer brings them to Room at -2.
        w.Step(16);
        GameScene.Hold(w, 60, KeyCode.D);
        w.Step(20);
        Assert.Equal("Room", w.ActiveScene);
        Assert.Equal(-2f, GameScene.Where.X);

        // ReturnToCheckpoint reloads the checkpoint scene at its x and restores full health of
        // 100.
        GameState.PlayerHitPoints = 10;
        LevelController.Instance.ReturnToCheckpoint();
        w.Step(17);
        Assert.Equal(("Room", 4f, 100), (w.ActiveScene, GameScene.Where.X, GameScene.Player.hitPoints));

        // ResetLevel in the checkpoint's scene puts the player back on the checkpoint.
        GameScene.Hold(w, 30, KeyCode.A);
        LevelController.Instance.ResetLevel();
        w.Step(17);
        Assert.Equal(4f, GameScene.Where.X);

        // In Cave, away from the checkpoint's scene, ResetLevel uses DefaultSpawnX instead.
        LevelController.Instance.ChangeToScene("Cave", new Vector2(1f, 0f));
        w.Step(33);
        LevelController.Instance.DefaultSpawnX = -1f;
        LevelController.Instance.ResetLevel();
        w.Step(17);
        Assert.Equal(("Cave", -1f), (w.ActiveScene, GameScene.Where.X));
    }

    [Fact]
    public void EnemiesAndSpikesHurtDeathReturnsToTheCheckpointAndHealthCarriesOver()
    {
        // The room holds an enemy at x 3, spikes at x -3, a checkpoint zone at x 1, and a hit bar
        // whose child image is the fill.
        World w = GameScene.Start(x =>
        {
            GameScene.Room(x);
            x.AddScript<Enemy>(Scenes.Box(x, "Enemy", 3f, 0.5f, 0.4f, 0.5f).ID);
            x.AddScript<Spikes>(Scenes.Box(x, "Spikes", -3f, 0.15f, 0.5f, 0.15f).ID);
            Entity checkpoint = Scenes.Box(x, "Checkpoint", 1f, 1f, 0.3f, 1f, Scenes.Zones, true);
            x.AddScript<CheckpointTrigger>(checkpoint.ID);
            Entity bar = Scenes.Make(x, "HitBar", 0f, 0f);
            Scenes.Make(x, "InnerBar", 0f, 0f, bar, 0, "", typeof(UIImageComponent));
            x.AddScript<HitBar>(bar.ID);
        });
        UIImageComponent fill = w.Find("InnerBar").GetComponent<UIImageComponent>();

        // Walking right crosses the checkpoint at 1, which records (Room, 1), then meets the
        // enemy. The 20 damage leaves 80, the fill shows 80/100 = 0.8, and the knockback pushes
        // the player left.
        GameScene.Hold(w, 90, KeyCode.D);
        Assert.Equal(80, GameScene.Player.hitPoints);
        Assert.True(GameScene.Body.Velocity.X < -1f);
        Assert.Equal(0.8f, fill.FillAmount);
        Assert.Equal(("Room", 1f), (GameState.CheckpointScene, GameState.CheckpointX));

        w.Step(60);
        Assert.Equal(0f, GameScene.Body.Velocity.X);
        Assert.InRange(GameScene.Where.X, -2f, 0f);
        // Placed at -2.2 and stepping left, the player touches the spikes (x -3.5 to -2.5), takes
        // 10 damage and is knocked right.
        GameScene.Player.Translation = new Vector3(-2.2f, 0f, 0f);
        GameScene.Hold(w, 3, KeyCode.A);
        Assert.Equal(70, GameState.PlayerHitPoints);
        Assert.True(GameScene.Body.Velocity.X > 1f);
        GameScene.Body.Velocity = Vector2.Zero;
        w.Step(30);

        // F1 drops hit points to 0 and the player dies facing left. 60 + 16 + 1 steps later the
        // player is back at the checkpoint x 1 with 100 hit points.
        GameScene.Hold(w, 1, KeyCode.F1);
        Assert.Equal(0, GameScene.Player.hitPoints);
        Assert.True(GameScene.Player.isDead);
        Assert.Equal("DyingLeft", GameScene.Player.As<SpriteAnimator>().CurrentAnimation);
        w.Step(60 + 16 + 1);
        Assert.Equal((1f, 100), (GameScene.Where.X, GameScene.Player.hitPoints));
        Assert.False(GameScene.Player.isDead);

        // Hit points survive a scene change: they are 80 both before and after reloading Room.
        GameScene.Hold(w, 60, KeyCode.D);
        Assert.Equal(80, GameScene.Player.hitPoints);
        LevelController.Instance.ChangeToScene("Room", Vector2.Zero);
        w.Step(32);
        Assert.Equal(80, GameScene.Player.hitPoints);
    }

    [Fact]
    public void LevelEventsPlayOnceAndOneShotsStayDone()
    {
        World w = GameScene.Start(x =>
        {
            GameScene.Room(x);
            Entity dialog = Scenes.Make(x, "ShowDialog", 0f, 0f);
            Entity panel = Scenes.Make(x, "Panel", 0f, 0f, dialog);
            Scenes.Make(x, "Text", 0f, 0f, panel, 0, "", typeof(UITextComponent));
            x.AddScript<ShowDialog>(dialog.ID);
            Entity sound = Scenes.Make(x, "SoundManager", 0f, 0f);
            Scenes.Make(x, "MusicA", 0f, 0f, sound, 0, "", typeof(AudioSourceComponent));
            x.AddScript<SoundManager>(sound.ID);
            // Each trigger sits at its own x, 10 units apart, so Visit can reach one at a time by
            // teleporting there and stepping twice.
            x.AddScript<DialogTrigger>(Scenes.Box(x, "Sign", 10f, 1f, 0.3f, 1f, Scenes.Zones, true).ID, ("message", "Hello"), ("displayTime", 1f));
            x.AddScript<QuakeTrigger>(Scenes.Box(x, "Quake", 20f, 1f, 0.3f, 1f, Scenes.Zones, true).ID, ("EventName", "BigQuake"));
            x.AddScript<MusicChangeTrigger>(Scenes.Box(x, "Song", 30f, 1f, 0.3f, 1f, Scenes.Zones, true).ID, ("MusicName", "Journey"));
            x.AddScript<TowerEvent>(Scenes.Box(x, "Tower", 40f, 1f, 0.3f, 1f, Scenes.Zones, true).ID);
            x.AddScript<ReenableMovementEvent>(Scenes.Box(x, "Top", 50f, 1f, 0.3f, 1f, Scenes.Zones, true).ID);
            Entity bridge = Scenes.Box(x, "Bridge", 60f, 3f, 2f, 0.2f, Scenes.Ground);
            // Crack is made under Bridge, so its offset (0,-2) places it at about (60,1), where
            // the last visit reaches it.
            x.AddScript<CrumbleTrigger>(Scenes.Box(x, "Crack", 0f, -2f, 0.3f, 1f, Scenes.Zones, true, bridge).ID, ("EventName", "Bridge"));
        }, "Menu");
        void Visit(float x)
        {
            GameScene.Player.Translation = new Vector3(x, 0f, 0f);
            w.Step(2);
        }

        // The sign shows its message and removes itself. Its displayTime of 1 hides the panel
        // within the next 60 steps.
        Visit(10f);
        Assert.Equal("Hello", w.Find("Text").GetComponent<UITextComponent>().Text);
        Assert.True(w.Find("Panel").ActiveSelf);
        Assert.Null(w.Find("Sign"));
        w.Step(60);
        Assert.False(w.Find("Panel").ActiveSelf);

        // CameraShake is static, so it is cleared before the quake. The quake records its
        // EventName in GameState.DeadEvents.
        CameraShake.Clear();
        Visit(20f);
        Assert.NotEqual(Vector2.Zero, CameraShake.Offset);
        Assert.Contains("BigQuake", GameState.DeadEvents);

        // The music trigger switches MusicA to clip 202.
        Visit(30f);
        Assert.Equal(202UL, w.Find("MusicA").GetComponent<AudioSourceComponent>().Clip);

        // The tower event marks the player dead and makes the player's collider a trigger, and the
        // Top zone undoes both.
        Visit(40f);
        Assert.True(GameScene.Player.isDead);
        Assert.True(GameScene.Player.GetComponent<BoxCollider2DComponent>().IsTrigger);
        Visit(50f);
        Assert.False(GameScene.Player.isDead);
        Assert.False(GameScene.Player.GetComponent<BoxCollider2DComponent>().IsTrigger);

        // Triggering the crack removes both the bridge and the crack.
        Visit(60f);
        Assert.Null(w.Find("Bridge"));
        Assert.Null(w.Find("Crack"));

        // Reloading rebuilds the scene, but the events named in DeadEvents stay gone. Tower, which
        // was added without an EventName, comes back.
        w.LoadScene("Menu");
        w.Step();
        Assert.Null(w.Find("Quake"));
        Assert.Null(w.Find("Bridge"));
        Assert.NotNull(w.Find("Tower"));
    }
}
