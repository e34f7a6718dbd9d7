/*
 * Drives the engine's lifecycle from the script side. Recorder logs every callback it gets into a
 * shared static list, Holder carries one field of each kind the serializer handles, and
 * PlayStartProbe supplies start-of-play hooks. Each test starts a new World, builds entities and
 * steps frames. It then compares the logged order, or the copied values, with what the engine
 * should produce. Because Recorder.Calls and the probe's counters are static, tests clear or reset
 * them first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MercuryEngine;
using MercuryHost;
using Xunit;
using Assert = Xunit.Assert;

/// <summary>
/// Each override appends one fixed word, and contact callbacks add the other entity's name, so a
/// test can compare a whole sequence at once. The public methods are targets for SendMessage,
/// button listeners and the message bus.
/// </summary>
public class Recorder : Entity
{
    public static readonly List<string> Calls = new List<string>();
    public override void OnCreate() => Calls.Add("create");
    public override void OnStart() => Calls.Add("start");
    public override void OnUpdate() => Calls.Add("update");
    public override void OnFixedUpdate() => Calls.Add("fixed");
    public override void OnEnable() => Calls.Add("enable");
    public override void OnDisable() => Calls.Add("disable");
    public override void OnDestroy() => Calls.Add("destroy");
    public override void OnCollision2DEnter(Entity other) => Calls.Add("hit2D " + other.Name);
    public override void OnCollision2DExit(Entity other) => Calls.Add("left2D " + other.Name);
    public override void OnTrigger2DEnter(Entity other) => Calls.Add("trigger2D " + other.Name);
    public override void OnCollisionEnter(Entity other) => Calls.Add("hit3D " + other.Name);
    public override void OnTriggerEnter(Entity other) => Calls.Add("trigger3D " + other.Name);
    public void Hello(string who) => Calls.Add("hello " + who);
    public void Count(int n) => Calls.Add("count " + n);
    public void Scale(float f) => Calls.Add("scale " + f);
    public void Flag(bool b) => Calls.Add("flag " + b);
    public void Ping() => Calls.Add("ping");
    public void News(object payload) => Calls.Add("owner " + payload);
}

public enum Mood { Calm, Angry = 5 }

/// <summary>
/// Hidden is public but hidden from the editor, _shown is private but shown, and _private is
/// neither. Together they show which fields the engine accepts and clones.
/// </summary>
public class Holder : Entity
{
    public Entity Target;
    public Prefab Spawn;
    public Mood Mood;
    public List<int> Numbers = new List<int>();
    public List<Entity> Crew;
    public string[] Words;
    public float Speed;
    [HideInEditor] public float Hidden = 1f;
    [ShowInEditor] private int _shown;
    private int _private = 7;
    public int Shown => _shown;
    public int Private => _private;
    public void SetPrivate(int value) => _private = value;
}

/// <summary>
/// The fields are static so tests can arm Boom and count runs of Count across World.Start calls.
/// WithArgument exists only to be rejected for taking a parameter.
/// </summary>
public static class PlayStartProbe
{
    public static bool Armed;
    public static int Runs;

    [OnPlayStart] private static void Count() => Runs++;
    [OnPlayStart] private static void Boom() { if (Armed) throw new InvalidOperationException("boom"); }
    [OnPlayStart] private static void WithArgument(int unused) { }
}

public class EngineLifecycleTests
{
    [Fact]
    public void ScriptsRunTheirLifecycleAndContactCallbacks()
    {
        World world = World.Start(null, new[] { "Default" });
        Recorder.Calls.Clear();
        ulong id = world.CreateEntity("Thing", 0, "", 0, true, typeof(BoxCollider2DComponent), typeof(BoxCollider3DComponent));
        Recorder script = world.AddScript<Recorder>(id);
        script.GetComponent<BoxCollider2DComponent>().Size = new Vector2(0.5f, 0.5f);
        ulong wall = world.CreateEntity("Wall", 0, "", 0, true, typeof(BoxCollider2DComponent), typeof(BoxCollider3DComponent));
        new Entity(wall).GetComponent<BoxCollider2DComponent>().Size = new Vector2(0.5f, 0.5f);
        new Entity(wall).Translation = new Vector3(0.8f, 0f, 0f);

        // Across two steps the expected order is as follows. Create fires as soon as the script is
        // added. In the first step, fixed update and both enter contacts come before start and the
        // first update. The second step only repeats fixed and update, since enter fires once
        // while the boxes stay in contact.
        world.Step(2);
        Assert.Equal(new[] { "create", "fixed", "hit2D Wall", "hit3D Wall", "start", "update", "fixed", "update" }, Recorder.Calls);

        Recorder.Calls.Clear();
        new Entity(wall).Translation = new Vector3(5f, 0f, 0f);
        world.Step();
        Assert.Equal(new[] { "fixed", "left2D Wall", "update" }, Recorder.Calls);

        Recorder.Calls.Clear();
        new Entity(wall).GetComponent<BoxCollider2DComponent>().IsTrigger = true;
        world.SetValue(wall, "BoxCollider3DComponent_IsTrigger", true);
        new Entity(wall).Translation = new Vector3();
        // Disable and enable fire inside SetActive itself. The step taken while inactive logs
        // nothing, and the trigger enters arrive only in the following active step.
        script.SetActive(false);
        world.Step();
        script.SetActive(true);
        world.Step();
        Assert.Equal(new[] { "disable", "enable", "fixed", "trigger2D Wall", "trigger3D Wall", "update" }, Recorder.Calls);

        Recorder.Calls.Clear();
        script.Destroy();
        // Destroy is deferred: the entity still exists until the next step, which runs fixed and
        // update one last time before OnDestroy.
        Assert.True(script.Exists);
        world.Step();
        Assert.False(script.Exists);
        Assert.Equal(new[] { "fixed", "update", "destroy" }, Recorder.Calls);
    }

    [Fact]
    public void PrefabClonesCarryScriptFieldsTheEngineWay()
    {
        World world = World.Start(null, new[] { "Default" });
        ulong root = world.CreatePrefab(42, "Turret");
        ulong barrel = world.CreateEntity("Barrel", root);
        // The tuples set initial field values by name. Hidden and _private are refused, each with
        // a "no serialized field" warning, so the template keeps 1 and 7. Other values are
        // converted as needed, such as the name Angry to the enum and the int 2 to a float.
        Holder template = world.AddScript<Holder>(root, ("Target", barrel), ("Spawn", 42UL), ("Mood", "Angry"),
            ("Numbers", new List<int> { 3, 1, 4 }), ("Crew", new List<Entity> { new Entity(barrel), null }), ("Words", new[] { "a", "b" }), ("Speed", 2), ("_shown", 9), ("Hidden", 5f), ("_private", 8));
        Assert.Equal(1f, template.Hidden);
        Assert.Equal(7, template.Private);
        Assert.Equal(2, world.Log.Count(l => l.Level == "Warn" && l.Message.Contains("no serialized field")));
        // Changing the private field after setup shows that cloning does not copy it: the clone
        // below still reads the initializer's 7.
        template.SetPrivate(3);
        Assert.Null(world.Find("Turret"));

        Entity clone = new Prefab(42).Instantiate();
        Holder copy = clone.As<Holder>();
        Assert.NotSame(template, copy);
        // Entity references into the prefab are remapped to the clone's own children. Target
        // becomes a new Barrel parented to the clone, and Crew maps its barrel entry the same way
        // while keeping the null.
        Assert.Equal("Barrel", copy.Target.Name);
        Assert.NotEqual(barrel, copy.Target.ID);
        Assert.Equal(clone, copy.Target.Parent);
        Assert.Equal(new[] { copy.Target, null }, copy.Crew);
        Assert.Equal(42UL, copy.Spawn.Id);
        Assert.Equal(Mood.Angry, copy.Mood);
        Assert.Equal(new[] { 3, 1, 4 }, copy.Numbers);
        Assert.NotSame(template.Numbers, copy.Numbers);
        Assert.Equal(new[] { "a", "b" }, copy.Words);
        Assert.Equal(2f, copy.Speed);
        Assert.Equal(9, copy.Shown);
        Assert.Equal(7, copy.Private);
    }

    [Fact]
    public void EntitiesAndComponentsAnswerThroughTheEngine()
    {
        World world = World.Start(null, new[] { "Default" });
        Recorder.Calls.Clear();
        Entity parent = Entity.Create("Parent");
        Entity child = Entity.Create("Child");
        child.Parent = parent;
        child.Tag = "Enemy";
        child.Layer = 3;
        child.Name = "Kid";
        Recorder script = world.AddScript<Recorder>(child.ID);
        world.Flush();

        Assert.Equal(child, parent.FindEntityByName("Kid"));
        Assert.Equal(1, parent.ChildCount);
        Assert.Equal(child, parent.GetChild(0));
        Assert.Null(parent.GetChild(1));
        Assert.Equal(("Enemy", 3), (child.Tag, child.Layer));
        // Deactivating the parent leaves the child's own flag set but makes it inactive in the
        // hierarchy. The child's script gets disable, then enable when the parent comes back.
        parent.SetActive(false);
        Assert.True(child.ActiveSelf);
        Assert.False(child.ActiveInHierarchy);
        parent.SetActive(true);

        // SendMessage calls the named public method on the child's script with no argument or one
        // int, float, string or bool; 1.5 and True appear in their string forms.
        child.SendMessage("Ping");
        child.SendMessage("Count", 3);
        child.SendMessage("Scale", 1.5f);
        child.SendMessage("Hello", "you");
        child.SendMessage("Flag", true);
        Assert.Equal(new[] { "create", "disable", "enable", "ping", "count 3", "scale 1.5", "hello you", "flag True" }, Recorder.Calls);

        Recorder spawned = parent.SpawnAs<Recorder>();
        Assert.Same(spawned, spawned.As<Recorder>());
        Assert.Null(spawned.As<Holder>());
        Assert.Equal(new[] { script, spawned }, Entity.FindEntitiesWithScript<Recorder>());
        Assert.Same(script, child.As<Recorder>());

        Assert.True(child.HasComponent<TransformComponent>());
        Assert.Null(child.GetComponent<SpriteComponent>());
        SpriteComponent sprite = child.AddComponent<SpriteComponent>();
        Assert.True(sprite.Enabled);
        sprite.Enabled = false;
        Assert.False(child.GetComponent<SpriteComponent>().Enabled);

        world.RegisterScene("Next", w => w.CreateEntity("Fresh"));
        Entity keeper = Entity.Create("Keeper");
        Entity kept = Entity.Create("Kept");
        kept.Parent = parent;
        Entity.DontDestroyOnLoad(keeper);
        Entity.DontDestroyOnLoad(kept);
        // On the next step, loading the registered scene destroys every entity not passed to
        // DontDestroyOnLoad. Kept survives but loses its destroyed parent, and Keeper can still
        // find Fresh from the new scene.
        SceneManager.LoadSceneAsync("Scenes/Next.mercury");
        world.Step();
        Assert.False(parent.Exists);
        Assert.False(child.Exists);
        Assert.True(keeper.Exists);
        Assert.True(kept.Exists);
        Assert.Null(kept.Parent);
        Assert.NotNull(keeper.FindEntityByName("Fresh"));
    }

    private static IEnumerator Inner(List<string> log)
    {
        log.Add("inner");
        yield return null;
        log.Add("inner done");
    }

    private static IEnumerator Outer(List<string> log)
    {
        log.Add("outer");
        yield return new WaitForSeconds(0.04f);
        log.Add("waited");
        yield return Inner(log);
        log.Add("outer done");
    }

    private static IEnumerator Forever(List<string> log, string name)
    {
        while (true)
        {
            log.Add(name);
            yield return null;
        }
    }

    [Fact]
    public void CoroutinesAreTickedByFrames()
    {
        World world = World.Start(null, new[] { "Default" });
        Recorder script = world.AddScript<Recorder>(world.CreateEntity("Runner"));
        world.Flush();
        var log = new List<string>();
        Coroutine outer = script.StartCoroutine(Outer(log));
        script.StartCoroutine(Inner(log));
        script.StartCoroutine(After(outer, log));
        Coroutine loop = script.StartCoroutine(Forever(log, "loop"));

        // Step 1 starts outer, inner and loop; step 2 finishes inner, and step 3 only loops. By
        // step 4 the 0.04 s wait is over, so outer logs waited, and step 5 starts the nested
        // Inner. Step 6 finishes it, so outer ends and After, waiting on outer, logs after in that
        // same step.
        world.Step(6);
        Assert.Equal(new[] { "outer", "inner", "loop", "inner done", "loop", "loop", "waited", "loop",
            "inner", "loop", "inner done", "outer done", "after", "loop" }, log);

        log.Clear();
        script.StopCoroutine(loop);
        script.StartCoroutine(Forever(log, "again"));
        world.Step();
        Assert.Equal(new[] { "again" }, log);
        script.StopAllCoroutines();
        world.Step(2);
        Assert.Equal(new[] { "again" }, log);

        // StopAll runs before late gets its first turn, so it stops late as well and the step logs
        // nothing.
        script.StartCoroutine(StopAll());
        script.StartCoroutine(Forever(log, "late"));
        world.Step();
        Recorder other = world.AddScript<Recorder>(world.CreateEntity("Other"));
        // After waits on a coroutine owned by another script; destroying that script ends the
        // coroutine, which releases After within two steps.
        script.StartCoroutine(After(other.StartCoroutine(Forever(new List<string>(), "other")), log));
        other.Destroy();
        world.Step(2);
        Assert.Equal(new[] { "again", "after" }, log);

        IEnumerator StopAll() { script.StopAllCoroutines(); yield break; }
        static IEnumerator After(Coroutine other, List<string> log)
        {
            yield return other;
            log.Add("after");
        }
    }

    [Fact]
    public void MessageBusDeliversInOrderSkipsThrowersAndDropsDestroyedOwners()
    {
        World world = World.Start(null, new[] { "Default" });
        Recorder owner = world.AddScript<Recorder>(world.CreateEntity("Owner"));
        Recorder.Calls.Clear();
        var got = Recorder.Calls;
        // Handlers run in the order they subscribed. The throwing one is caught and logged and
        // does not stop the third.
        MessageBus.Subscribe("news", p => got.Add("first " + p));
        MessageBus.Subscribe("news", p => throw new InvalidOperationException("bad handler"));
        MessageBus.Subscribe("news", owner.News);
        MessageBus.Publish("news", "today");
        Assert.Equal(new[] { "first today", "owner today" }, got);
        Assert.Contains(world.Log, l => l.Message == "[MessageBus] handler on 'news' threw: bad handler");

        // Once the destroyed owner has been stepped away, its method handler is dropped, while the
        // ownerless lambda keeps receiving.
        owner.Destroy();
        world.Step();
        got.Clear();
        MessageBus.Publish("news", "later");
        Assert.Equal(new[] { "first later" }, got);
    }

    [Fact]
    public void PlayStartRunsHooksWarnsAboutParametersAndReportsThrows()
    {
        PlayStartProbe.Runs = 0;
        World world = World.Start(null, new[] { "Default" });
        // Start runs each valid hook once and skips WithArgument with a warning; with no throw, no
        // summary is logged.
        Assert.Equal(1, PlayStartProbe.Runs);
        Assert.Contains(world.Log, l => l.Level == "Warn" && l.Message.Contains("PlayStartProbe.WithArgument takes arguments"));
        Assert.DoesNotContain(world.Log, l => l.Message.Contains("play-start hooks ran"));

        // PlayStartHooks.RunAll is reached by reflection only for its return value, the number of
        // hooks run, used in the summary check below. It also runs Count again, which nothing
        // later reads.
        int hooks = (int)typeof(Entity).Assembly.GetType("MercuryEngine.PlayStartHooks").GetMethod("RunAll").Invoke(null, null);
        PlayStartProbe.Armed = true;
        // The finally disarms Boom even when Start throws, so later World.Start calls do not fail.
        try { world = World.Start(null, new[] { "Default" }); }
        finally { PlayStartProbe.Armed = false; }
        Assert.Contains(world.Log, l => l.Level == "Error" && l.Message.Contains("PlayStartProbe.Boom threw: boom"));
        Assert.Contains(world.Log, l => l.Level == "Warn" && l.Message == $"{hooks} play-start hooks ran, and at least one of them threw");
    }

    [Fact]
    public void EnumFieldsAreSetByMemberName()
    {
        World world = World.Start(null, new[] { "Default" });
        ulong id = world.CreateEntity("Moody");
        Assert.Equal(Mood.Angry, world.AddScript<Holder>(id, ("Mood", "Angry")).Mood);
        // An unknown enum name leaves the field at its default, Calm, and logs that the enum has
        // no such member.
        Assert.Equal(Mood.Calm, world.AddScript<Holder>(id, ("Mood", "Sulky")).Mood);
        Assert.Contains(world.Log, l => l.Message.Contains("has no member Sulky"));
    }
}
