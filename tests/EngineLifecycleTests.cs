using System.Collections.Generic;
using MercuryEngine;
using MercuryHost;
using Xunit;
using Assert = Xunit.Assert;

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
}

public class EngineLifecycleTests
{
    [Fact]
    public void ScriptsAreCreatedStartedUpdatedToggledAndDestroyed()
    {
        World world = World.Start(null, new[] { "Default" });
        Recorder.Calls.Clear();
        ulong id = world.CreateEntity("Thing");
        Recorder script = world.AddScript<Recorder>(id);
        bool subscribedHandlerRan = false;
        MessageBus.Subscribe("ping", _ => subscribedHandlerRan = script.Exists);

        world.Step(2);
        Assert.Equal(new[] { "create", "fixed", "start", "update", "fixed", "update" }, Recorder.Calls);

        Recorder.Calls.Clear();
        script.SetActive(false);
        world.Step();
        script.SetActive(true);
        Assert.Equal(new[] { "disable", "enable" }, Recorder.Calls);

        Recorder.Calls.Clear();
        script.Destroy();
        Assert.True(script.Exists);
        world.Step();
        Assert.False(script.Exists);
        Assert.Equal(new[] { "fixed", "update", "destroy" }, Recorder.Calls);
        MessageBus.Publish("ping");
        Assert.False(subscribedHandlerRan);
    }
}
