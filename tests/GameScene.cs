using System;
using MercuryEngine;
using MercuryHost;
using TelmeNo;
using TelmeNo.Example;

/// <summary>The smallest scenes the game's tests need, built with the game's own scene helpers.</summary>
public static class GameScene
{
    /// <summary>A level controller with a quick fade, a floor with its top at y 0 and the player.</summary>
    public static void Room(World w, float playerX = 0f, float playerY = 0f)
    {
        Entity level = Scenes.Make(w, "LevelController", 0f, 0f);
        Scenes.Make(w, "FadePanel", 0f, 0f, level, 0, "", typeof(UIImageComponent));
        w.AddScript<LevelController>(level.ID, ("levelFadeTime", 0.25f));
        Scenes.Box(w, "Floor", 0f, -0.5f, 30f, 0.5f, Scenes.Ground);
        Scenes.BuildPlayer(w, "Player", playerX, playerY);
    }

    /// <summary>Starts the game's world with one scene and waits out its fade-in.</summary>
    public static World Start(Action<World> build, string name = "Room")
    {
        World w = Scenes.Start();
        w.RegisterScene(name, build);
        w.LoadScene(name);
        w.Step(16);
        return w;
    }

    public static void Hold(World w, int frames, params KeyCode[] keys)
    {
        w.Keys.UnionWith(keys);
        w.Step(frames);
        w.Keys.Clear();
    }

    public static PlayerController Player => PlayerController.Instance;
    public static Rigidbody2DComponent Body => Player.GetComponent<Rigidbody2DComponent>();
    public static Vector3 Where => Player.WorldTranslation;
}
