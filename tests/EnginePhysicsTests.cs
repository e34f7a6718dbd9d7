/*
 * Checks the engine's transforms, 2D and 3D physics, and navigation against hand-computed numbers.
 * Each test starts a fresh World with World.Start and a list of layer names, so layer index 0 is
 * the first name and LayerMask bits follow that order. Later steps build on state left by earlier
 * ones in the same test, such as body positions after a number of World.Step calls. Each step
 * advances by the fixed step of 1/60 s, which is why the distances below come out as round
 * numbers.
 */
using System.Linq;
using MercuryEngine;
using MercuryHost;
using Xunit;
using Assert = Xunit.Assert;

public class EnginePhysicsTests
{
    /// <summary>
    /// Compares each component to three decimal places, because composed rotations leave small
    /// floating-point residue.
    /// </summary>
    private static void Near(float x, float y, float z, Vector3 v)
    {
        Assert.Equal(x, v.X, 3);
        Assert.Equal(y, v.Y, 3);
        Assert.Equal(z, v.Z, 3);
    }

    /// <summary>
    /// Places an entity at (x, y) on the plane with a box collider whose Size comes from halfX and
    /// halfY. The contact and ray distances below treat these as half extents, so a Size of (5,
    /// 0.5) spans 10 by 1.
    /// </summary>
    private static Entity Box2D(string name, float x, float y, float halfX, float halfY, int layer = 0)
    {
        Entity e = Entity.Create(name);
        e.Layer = layer;
        e.Translation = new Vector3(x, y, 0f);
        e.AddComponent<BoxCollider2DComponent>().Size = new Vector2(halfX, halfY);
        return e;
    }

    [Fact]
    public void TransformsComposeThroughTheParentChain()
    {
        World.Start(null, new[] { "Default" });
        Entity parent = Entity.Create("Parent");
        Entity child = Entity.Create("Child");
        child.Parent = parent;
        // Child (1,0,0) is scaled by 2 to (2,0,0), turned 90° about Z to (0,2,0), and moved by the
        // parent to (10,2,0).
        parent.Translation = new Vector3(10f, 0f, 0f);
        parent.Scale = new Vector3(2f, 2f, 2f);
        parent.GetComponent<TransformComponent>().RotationDegrees = new Vector3(0f, 0f, 90f);
        child.Translation = new Vector3(1f, 0f, 0f);
        Near(10f, 2f, 0f, child.WorldTranslation);
        // Setting the world position runs the chain backwards: (10,4,0) minus (10,0,0) is (0,4,0),
        // which unrotates to (4,0,0) and halves to local (2,0,0).
        child.WorldTranslation = new Vector3(10f, 4f, 0f);
        Near(2f, 0f, 0f, child.Translation);
        // LossyScale multiplies down the chain, and the child's default scale leaves the parent's
        // 2.
        Near(2f, 2f, 2f, child.GetComponent<TransformComponent>().LossyScale);

        TransformComponent t = Entity.Create("Eye").GetComponent<TransformComponent>();
        // Forward starts as +Z, and a 90° turn about Y carries it to +X.
        t.Rotate(new Vector3(0f, 90f, 0f));
        Near(1f, 0f, 0f, t.Forward);
        Assert.Equal(90f, t.RotationDegrees.Y, 1);
        t.Entity.Translation = new Vector3(0f, 0f, 5f);
        // Looking from (0,0,5) at the origin points forward along -Z. Local (0,0,2) therefore
        // lands two units toward the origin at (0,0,3), and InverseTransformPoint maps it back.
        t.LookAt(new Vector3());
        Near(0f, 0f, -1f, t.Forward);
        Vector3 world = t.TransformPoint(new Vector3(0f, 0f, 2f));
        Near(0f, 0f, 3f, world);
        Near(0f, 0f, 2f, t.InverseTransformPoint(world));
    }

    [Fact]
    public void BodiesFallLandAndAreFoundByQueries()
    {
        World world = World.Start(null, new[] { "Default", "Ground" });
        // Floor uses layer 1, which is "Ground" in the names passed to Start. Its top face is at
        // -1 + 0.5 = -0.5.
        Box2D("Floor", 0f, -1f, 5f, 0.5f, 1);
        Entity ball = Box2D("Ball", 0f, 2f, 0.5f, 0.5f);
        Rigidbody2DComponent body = ball.AddComponent<Rigidbody2DComponent>();
        body.BodyType = Rigidbody2DComponent.Body_Type.Dynamic;
        Assert.Equal(-9.81f, Physics2D.Gravity.Y);

        // Ten steps are enough for the ball to gain speed. After 120 more it has landed and
        // settled with its centre half a unit above the floor top, at 0, with vertical speed
        // exactly 0.
        world.Step(10);
        Assert.True(body.Velocity.Y < -1f);
        Assert.True(body.Position.Y < 2f);
        world.Step(120);
        Assert.Equal(0f, body.Velocity.Y);
        Assert.Equal(0f, body.Position.Y, 3);

        // With gravity off and the ball resting, the impulse of 3 gives about 3 units/s along X,
        // and 60 steps of 1/60 s carry it 3 units. The asserted values match unit mass.
        body.ApplyLinearImpulse(new Vector2(3f, 0f), Vector2.Zero);
        body.GravityScale = 0f;
        world.Step(60);
        Assert.Equal(3f, body.Position.X, 1);
        body.Velocity = Vector2.Zero;
        // A force of 60 applied for a single 1/60 s step adds 60 / 60 = 1 to the vertical speed.
        body.ApplyForce(new Vector2(0f, 60f));
        world.Step();
        Assert.Equal(1f, body.Velocity.Y, 3);

        Entity sensor = Box2D("Sensor", -3f, 1f, 0.5f, 0.5f);
        sensor.GetComponent<BoxCollider2DComponent>().IsTrigger = true;
        // The default raycast also reports trigger colliders. The sensor's top is at 1 + 0.5 =
        // 1.5, so a ray from y 5 hits it at distance 3.5 with an upward normal.
        Assert.True(Physics2D.Raycast(new Vector2(-3f, 5f), Vector2.Down, out RaycastHit2D hit));
        Assert.Equal(("Sensor", 3.5f, 1f), (hit.Entity.Name, hit.Distance, hit.Normal.Y));
        // With a mask of both layers and false as the last argument, the trigger is passed over.
        // The ray then reaches Floor at x -3, inside its ±5 span.
        Assert.True(Physics2D.Raycast(new Vector2(-3f, 5f), Vector2.Down, out hit, 10f, LayerMask.GetMask("Default", "Ground"), false));
        Assert.Equal("Floor", hit.Entity.Name);
        // A maximum distance of 3 stops short of the sensor at 3.5.
        Assert.False(Physics2D.Raycast(new Vector2(-3f, 5f), Vector2.Down, 3f));
        // The origin (0,-1) lies inside the floor, and a ray starting there does not report it.
        Assert.False(Physics2D.Raycast(new Vector2(0f, -1f), Vector2.Down, 10f, LayerMask.GetMask("Ground")));

        Entity coin = Entity.Create("Coin");
        coin.Translation = new Vector3(-1f, 1f, 0f);
        coin.AddComponent<CircleCollider2DComponent>().Radius = 0.5f;
        // The circle at (-2,1) with radius 0.6 reaches the sensor's right edge at -2.5, 0.5 away.
        // It also reaches the coin, whose centre is 1 away against radii 0.6 + 0.5 = 1.1. Results
        // come back as Sensor, then Coin.
        Assert.Equal(new[] { "Sensor", "Coin" }, Physics2D.OverlapCircle(new Vector2(-2f, 1f), 0.6f).Select(e => e.Name));
        // The point (-0.8,1.2) lies about 0.28 from the coin centre, inside its 0.5 radius.
        // Passing 0 and true makes the same query report nothing.
        Assert.True(Physics2D.OverlapPoint(new Vector2(-0.8f, 1.2f)));
        Assert.False(Physics2D.OverlapPoint(new Vector2(-0.8f, 1.2f), 0, true));
    }

    [Fact]
    public void ThreeDimensionalQueriesAndBodies()
    {
        // Layer 1 is "Props". The ball is moved onto it, while the crate stays on Default.
        World world = World.Start(null, new[] { "Default", "Props" });
        Entity crate = Entity.Create("Crate");
        crate.AddComponent<BoxCollider3DComponent>();
        crate.Translation = new Vector3(0f, 0f, 10f);
        crate.Scale = new Vector3(2f, 2f, 2f);
        Entity ball = Entity.Create("Ball");
        ball.AddComponent<SphereCollider3DComponent>();
        ball.Translation = new Vector3(0f, 0f, 20f);
        ball.Layer = 1;

        // The default box and sphere act as unit shapes. Doubled, the crate spans z 9 to 11, so
        // the ray from the origin hits at 9 with normal -Z. The sphere at z 20 is first met at
        // 19.5, which gives radius 0.5.
        Assert.True(Physics.Raycast(new Vector3(), new Vector3(0f, 0f, 1f), out RaycastHit hit));
        Assert.Equal(("Crate", 9f, -1f), (hit.Entity.Name, hit.Distance, hit.Normal.Z));
        Assert.Equal(new[] { 9f, 19.5f }, Physics.RaycastAll(new Vector3(), new Vector3(0f, 0f, 1f)).Select(h => h.Distance));
        // A sphere of radius 1 centred at x 1.5 overlaps the crate's x range (-1 to 1) down to x
        // 0.5. It therefore touches the face at z 9 when its centre reaches z 8.
        Assert.True(Physics.SphereCast(new Vector3(1.5f, 0f, 0f), 1f, new Vector3(0f, 0f, 1f), out hit));
        Assert.Equal(8f, hit.Distance, 3);
        // The segment to z 8 ends before the face at 9. The segment to z 30 is masked to Props, so
        // it skips the crate and hits the ball.
        Assert.False(Physics.Linecast(new Vector3(), new Vector3(0f, 0f, 8f), out hit));
        Assert.True(Physics.Linecast(new Vector3(), new Vector3(0f, 0f, 30f), out hit, LayerMask.GetMask("Props")));
        Assert.Equal("Ball", hit.Entity.Name);
        // The sphere at z 21 is 1 from the ball's centre against radii 0.6 + 0.5. The CheckSphere
        // at y 5 is 4 above the crate's top at y 1.
        Assert.Equal(new[] { "Ball" }, Physics.OverlapSphere(new Vector3(0f, 0f, 21f), 0.6f).Select(e => e.Name));
        Assert.False(Physics.CheckSphere(new Vector3(0f, 5f, 10f), 1f));

        Rigidbody3DComponent body = Entity.Create("Rocket").AddComponent<Rigidbody3DComponent>();
        // The kinematic body moves by its set velocity: 6 units/s for 30 steps of 1/60 s is 3
        // units. MovePosition then places it at once.
        body.BodyType = Rigidbody3DComponent.Body_Type.Kinematic;
        body.Velocity = new Vector3(0f, 6f, 0f);
        world.Step(30);
        Near(0f, 3f, 0f, body.Entity.Translation);
        body.MovePosition(new Vector3(1f, 1f, 1f));
        Near(1f, 1f, 1f, body.Entity.Translation);

        // The floor spans y -1 to 0 and ±5 in x and z around z -5. The dynamic rock falls and
        // settles with its centre 0.5 above that top.
        Entity floor = Entity.Create("Floor");
        floor.AddComponent<BoxCollider3DComponent>();
        (floor.Translation, floor.Scale) = (new Vector3(0f, -0.5f, -5f), new Vector3(10f, 1f, 10f));
        Rigidbody3DComponent rock = Entity.Create("Rock").AddComponent<Rigidbody3DComponent>();
        rock.BodyType = Rigidbody3DComponent.Body_Type.Dynamic;
        rock.Entity.Translation = new Vector3(0f, 2f, -5f);
        world.Step(10);
        Assert.True(rock.Velocity.Y < -1f && rock.Entity.Translation.Y < 2f);
        world.Step(60);
        Near(0f, 0.5f, -5f, rock.Entity.Translation);
        Assert.Equal(0f, rock.Velocity.Y);

        // The walker starts over the crate, whose top is at y 1. Move requests a drop of 3, and
        // after stepping the controller stops on the crate at 1.5 and reports grounded.
        Entity walker = Entity.Create("Walker");
        CharacterController3DComponent controller = walker.AddComponent<CharacterController3DComponent>();
        walker.Translation = new Vector3(0f, 1.7f, 10f);
        Assert.False(controller.IsGrounded);
        controller.Move(new Vector3(0f, -3f, 0f));
        world.Step(60);
        Assert.Equal(1.5f, walker.Translation.Y, 3);
        Assert.True(controller.IsGrounded);
    }

    [Fact]
    public void NavigationWalksAgentsToTheirDestination()
    {
        World world = World.Start(null, new[] { "Default" });
        // From the origin to (3,0,4) on open ground, the path is just the two end points, 5 units
        // apart.
        Vector3[] path = NavMesh.CalculatePath(new Vector3(), new Vector3(3f, 0f, 4f));
        Assert.Equal(2, path.Length);
        Assert.Equal(4f, path[1].Z);
        // SamplePosition finds a point within distance 1 of (1,2,3) and keeps its Z at 3.
        Assert.True(NavMesh.SamplePosition(new Vector3(1f, 2f, 3f), 1f, out Vector3 point));
        Assert.Equal(3f, point.Z);

        NavMeshAgentComponent agent = Entity.Create("Agent").AddComponent<NavMeshAgentComponent>();
        agent.Speed = 6f;
        // At speed 6 for 30 steps of 1/60 s, the agent covers 3 of the 5 units, leaving 2.
        agent.SetDestination(new Vector3(3f, 0f, 4f));
        world.Step(30);
        Assert.True(agent.HasPath);
        Assert.Equal(2f, agent.RemainingDistance, 3);
        Assert.Equal(6f, agent.Velocity.Length, 3);
        // While IsStopped is set, the remaining distance does not change across 30 steps.
        agent.IsStopped = true;
        world.Step(30);
        Assert.Equal(2f, agent.RemainingDistance, 3);
        agent.IsStopped = false;
        // Another 30 steps could cover 3 units but only 2 remain. The agent ends exactly on the
        // destination, and HasPath clears.
        world.Step(30);
        Assert.False(agent.HasPath);
        Near(3f, 0f, 4f, agent.Entity.Translation);
        // Warp moves the entity immediately, without a step.
        agent.Warp(new Vector3());
        Near(0f, 0f, 0f, agent.Entity.Translation);
    }
}
