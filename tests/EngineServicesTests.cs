/*
 * Exercises the engine's service facades against the World that backs them: input, time, screen,
 * cursor, application exit, debug output, assets and bundles, scenes, audio, meshes, layers,
 * localization and random numbers. Each test starts its own World. The static facades read and
 * write that world's state, so a value set on the world, such as held keys, DeltaTime or screen
 * height, is visible through the facade. Facade calls in turn land in world collections such as
 * Log, Lines and OneShots. Input and asynchronous operations advance only on World.Step.
 */
using System.IO;
using System.Linq;
using MercuryEngine;
using MercuryHost;
using Xunit;
using Assert = Xunit.Assert;

public class EngineServicesTests
{
    /// <summary>
    /// Asset files are read from an Assets folder next to the test binaries, and ReadTextFile
    /// resolves relative paths against it.
    /// </summary>
    private static readonly string AssetRoot = Path.Combine(System.AppContext.BaseDirectory, "Assets");

    [Fact]
    public void InputFollowsWhatIsHeldAcrossFrames()
    {
        World world = World.Start(null, new[] { "Default" });
        // Reports Space as down, pressed, released and up, in that order.
        bool[] Probe() => new[] { Input.IsKeyDown(KeyCode.Space), Input.IsKeyPressed(KeyCode.Space), Input.IsKeyReleased(KeyCode.Space), Input.IsKeyUp(KeyCode.Space) };

        // Keys is the set the world treats as held, and it is sampled on Step. The first step
        // after adding Space therefore reports it both down and newly pressed.
        world.Keys.Add(KeyCode.Space);
        world.Step();
        Assert.Equal(new[] { true, true, false, false }, Probe());
        Assert.True(Input.AnyKey && Input.AnyKeyDown);
        // On the next step Space is still held, so pressed clears and AnyKeyDown becomes false.
        world.Step();
        Assert.Equal(new[] { true, false, false, false }, Probe());
        Assert.False(Input.AnyKeyDown);
        // Clearing the held set makes the following step report both a release and the up state.
        world.Keys.Clear();
        world.Step();
        Assert.Equal(new[] { false, false, true, true }, Probe());

        world.MouseButtons.Add(MouseButton.Right);
        world.MousePosition = new Vector2(10f, 20f);
        world.Step();
        Assert.True(Input.IsMouseButtonPressed(MouseButton.Right) && Input.IsMouseButtonDown(MouseButton.Right));
        Assert.Equal(20f, Input.MousePosition.Y);

        // Gamepad buttons and axes are ignored until GamepadConnected is set, and pad index 1
        // reports no connection.
        world.GamepadButtons.Add(GamepadButton.South);
        world.GamepadAxes[GamepadAxis.LeftX] = -0.5f;
        Assert.False(Input.GetGamepadButton(GamepadButton.South));
        world.GamepadConnected = true;
        Assert.True(Input.IsGamepadConnected() && Input.GetGamepadButton(GamepadButton.South));
        Assert.Equal(-0.5f, Input.GetGamepadAxis(GamepadAxis.LeftX));
        Assert.False(Input.IsGamepadConnected(1));
    }

    [Fact]
    public void TimeScreenCursorAndExitAreTheWorldsSettings()
    {
        World world = World.Start(null, new[] { "Default" }, 1280, 720);
        // Time.DeltaTime reads the world's DeltaTime, while the fixed step stays at 1/60.
        world.DeltaTime = 0.1f;
        Assert.Equal(0.1f, Time.DeltaTime);
        Assert.Equal(1f / 60f, Time.FixedDeltaTime);
        Assert.Equal(1280f / 720f, Screen.Aspect, 5);
        // Aspect is width over height, and a zero height gives 0.
        world.ScreenHeight = 0;
        Assert.Equal(0f, Screen.Aspect);

        // Visibility and lock mode are kept separately, so showing the cursor again leaves it
        // Locked.
        Cursor.Visible = false;
        Cursor.LockState = CursorLockMode.Locked;
        Assert.False(Cursor.Visible);
        Cursor.Visible = true;
        Assert.Equal(CursorLockMode.Locked, Cursor.LockState);

        Assert.False(world.ExitRequested);
        // Application.Exit raises the world's ExitRequested flag.
        Application.Exit();
        Assert.True(world.ExitRequested);
    }

    [Fact]
    public void DebugLogsByLevelAndKeepsDrawnLines()
    {
        World world = World.Start(null, new[] { "Default" });
        Debug.Log("one");
        Debug.Warn("two");
        Debug.Error("three");
        // Log holds (level, message) pairs in call order, and the last three match the three
        // calls.
        Assert.Equal(new[] { ("Info", "one"), ("Warn", "two"), ("Error", "three") }, world.Log.TakeLast(3));

        // The end point is origin plus direction, (1,0,0) + (0,2,0). The default colour is opaque,
        // and the duration is kept as given.
        Debug.DrawRay(new Vector3(1f, 0f, 0f), new Vector3(0f, 2f, 0f), 3f);
        var line = world.Lines.Single();
        Assert.Equal((1f, 2f, 1f, 3f), (line.End.X, line.End.Y, line.Color.A, line.Duration));
    }

    [Fact]
    public void AssetsLoadUnloadAndCompleteAsynchronously()
    {
        World world = World.Start(AssetRoot, new[] { "Default" });
        // Id 0 does not load, while 5 does and counts as the one loaded asset. Unloading 5 a
        // second time reports false.
        Assert.False(Assets.Load(0));
        Assert.True(Assets.Load(5));
        Assert.True(Assets.IsLoaded(5));
        Assert.Equal(1u, Assets.LoadedCount);
        Assert.True(Assets.Unload(5));
        Assert.False(Assets.Unload(5));

        Assets.Load(6);
        Assets.Load(7);
        // The sprite referencing 7 keeps it in use, so UnloadUnused frees asset 6 and returns 1.
        Entity.Create("Holder").AddComponent<SpriteComponent>().Texture = 7;
        Assert.Equal(1u, Assets.UnloadUnused());
        Assert.True(Assets.IsLoaded(7));

        // A single-asset LoadAsync finishes on the next step and raises completed. The two-bundle
        // operation reports 0 after one step and 0.5 after the second, and is done two steps
        // later.
        AsyncOperation one = Assets.LoadAsync(8);
        AsyncOperation both = Bundles.LoadAsync(new ulong[] { 9, 10 });
        bool completed = false;
        one.completed += _ => completed = true;
        Recorder script = world.AddScript<Recorder>(world.CreateEntity("Waiter"));
        bool waited = false;
        // The coroutine yields the operation and runs done once it finishes, so waited is still
        // false at 0.5 progress.
        script.StartCoroutine(WaitFor(both, () => waited = true));
        Assert.False(one.IsDone);
        world.Step();
        Assert.True(one.IsDone && completed);
        Assert.Equal(0f, both.Progress);
        world.Step();
        Assert.Equal(0.5f, both.Progress);
        Assert.False(waited);
        world.Step(2);
        Assert.True(both.IsDone && waited);
        // Unloading 9, 10 and 11 returns 2, since 11 was never loaded.
        Assert.Equal(2, Bundles.Unload(new ulong[] { 9, 10, 11 }));

        // Paths are relative to AssetRoot, and a missing file gives null.
        Assert.Equal("hello from disk\n", Assets.ReadTextFile("Data/greeting.txt"));
        Assert.Null(Assets.ReadTextFile("Data/missing.txt"));

        // Prefab 30 is registered under the name Box. Instantiating an unregistered id returns
        // null and logs a warning naming it.
        world.CreatePrefab(30, "Box");
        Assert.Equal("Box", new Prefab(30).Instantiate().Name);
        Assert.Null(new Prefab(31).Instantiate());
        Assert.Contains(world.Log, l => l.Level == "Warn" && l.Message.StartsWith("Prefab 31 could not be instantiated"));

        // A mesh asset instantiates once it is loaded. The new entity takes the given name and a
        // MeshComponent pointing at id 40.
        Assert.Null(new MeshAsset(40).Instantiate());
        Assets.Load(40);
        Entity model = new MeshAsset(40).Instantiate("Ship");
        Assert.Equal(("Ship", 40UL), (model.Name, model.GetComponent<MeshComponent>().Mesh));

        // Yielding an AsyncOperation from a coroutine suspends it until the operation is done.
        static System.Collections.IEnumerator WaitFor(AsyncOperation op, System.Action done)
        {
            yield return op;
            done();
        }
    }

    [Fact]
    public void LoadingASceneReplacesItAndNamesIt()
    {
        World world = World.Start(null, new[] { "Default" });
        // Scenes are builders registered by name, and LoadScene runs one at once.
        world.RegisterScene("Forest", w => w.CreateEntity("Tree"));
        world.LoadScene("Forest");
        Entity tree = world.Find("Tree");
        Assert.Equal("Forest", SceneManager.ActiveScene);

        // The async load is given a path, and the scene chosen matches its file name, Forest. The
        // load takes effect on the next Step, which destroys the old Tree and builds a new one.
        SceneManager.LoadSceneAsync("Scenes/Forest.mercury");
        Assert.True(tree.Exists);
        world.Step();
        Assert.False(tree.Exists);
        Assert.NotNull(world.Find("Tree"));

        // A path with no registered scene leaves Forest active and logs an error naming Desert.
        SceneManager.LoadSceneAsync("Scenes/Desert.mercury");
        world.Step();
        Assert.Equal("Forest", SceneManager.ActiveScene);
        Assert.Contains(world.Log, l => l.Level == "Error" && l.Message.Contains("Desert"));
    }

    [Fact]
    public void AudioSourcesMixerAndOutputModeKeepTheirState()
    {
        World world = World.Start(null, new[] { "Default" });
        AudioSourceComponent source = Entity.Create("Speaker").AddComponent<AudioSourceComponent>();
        Assert.Equal(1f, source.Volume);
        // Pause and UnPause toggle playback, but UnPause after Stop leaves the source stopped.
        source.Play();
        source.Pause();
        Assert.False(source.IsPlaying);
        source.UnPause();
        Assert.True(source.IsPlaying);
        source.Stop();
        source.UnPause();
        Assert.False(source.IsPlaying);

        source.Clip = 12;
        source.Loop = true;
        // Each one-shot is recorded in OneShots as (entity ID, clip, volume). The volume-only call
        // records clip 0 at 0.5, and the AudioClip call records clip 13 at the default 1. Neither
        // call changes Loop.
        source.PlayOneShot(0.5f);
        source.PlayOneShot(new AudioClip(13));
        Assert.Equal(new[] { (source.Entity.ID, 0UL, 0.5f), (source.Entity.ID, 13UL, 1f) }, world.OneShots);
        Assert.True(source.Loop);

        // Mixer settings are stored as world values on entity 0. A mixer parameter's key joins a
        // prefix and the parameter name with '|'.
        Audio.SetMixerParameter("Music", 0.25f);
        Audio.SetSnapshot("Underwater");
        Audio.OutputMode = AudioOutputMode.Bitstream;
        Assert.Equal(0.25f, world.GetValue<float>(0, "Audio_MixerParameter|Music"));
        Assert.Equal("Underwater", world.GetValue<string>(0, "Audio_Snapshot"));
        Assert.Equal(AudioOutputMode.Bitstream, Audio.OutputMode);
    }

    [Fact]
    public void MeshesExistUntilDestroyed()
    {
        World world = World.Start(null, new[] { "Default" });
        // Mesh.Create returns a handle. Update succeeds while the handle exists and Destroy
        // succeeds once; after that, both report false.
        ulong mesh = Mesh.Create(new[] { new Vector3(), Vector3.Up, Vector3.Right });
        Assert.True(Mesh.Update(mesh, new[] { new Vector3() }));
        MeshComponent component = Entity.Create("Shape").AddComponent<MeshComponent>();
        component.Mesh = mesh;
        component.SubmeshIndex = 2;
        Assert.Equal((mesh, 2), (component.Mesh, component.SubmeshIndex));
        Assert.True(Mesh.Destroy(mesh));
        Assert.False(Mesh.Update(mesh, new[] { new Vector3() }));
        Assert.False(Mesh.Destroy(mesh));
    }

    [Fact]
    public void LayerMaskLocalizationAndRandom()
    {
        World world = World.Start(null, new[] { "Default", "Ground", "Wall" });
        // Each layer's bit is its position in the names given to Start: Ground is 1 (0b10) and
        // Wall is 2 (0b100).
        Assert.Equal(0b110, LayerMask.GetMask("Ground", "Wall"));
        // An unknown name adds no bit and logs a warning quoting it.
        Assert.Equal(0b10, LayerMask.GetMask("Ground", "Lava"));
        Assert.Contains(world.Log, l => l.Level == "Warn" && l.Message.Contains("\"Lava\""));
        // A layer index past the list has the empty name.
        Assert.Equal(("Wall", ""), (LayerMask.LayerToName(2), LayerMask.LayerToName(9)));
        Assert.True(LayerMask.Contains(0b100, 2));

        Localization.SetLanguage("fr");
        Assert.Equal("fr", Localization.CurrentLanguage);

        // Seeding with the same value replays the same sequence of Value and Range results. An
        // integer range whose ends are equal returns that value.
        MercuryEngine.Random.Seed(7);
        float[] first = { MercuryEngine.Random.Value, MercuryEngine.Random.Range(2f, 3f), MercuryEngine.Random.Range(0, 10) };
        MercuryEngine.Random.Seed(7);
        Assert.Equal(first, new[] { MercuryEngine.Random.Value, MercuryEngine.Random.Range(2f, 3f), MercuryEngine.Random.Range(0, 10) });
        Assert.Equal(4, MercuryEngine.Random.Range(4, 4));
    }
}
