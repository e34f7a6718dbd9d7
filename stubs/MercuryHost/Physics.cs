// Plain stand-in for the native MercuryEngine host (see README.md): unrotated boxes and circles
// (spheres in 3D), bodies moved by their velocity, pushed out of solids, and contact callbacks.
// It is no physics engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MercuryEngine;
using N = System.Numerics;

namespace MercuryHost
{
    public sealed partial class World
    {
        private sealed class Shape
        {
            public ulong Id;
            public string Type;
            public bool Sphere;
            public N.Vector3 Center;
            public N.Vector3 Half;
            public bool Trigger;
            public int Layer;
            public float Friction;
        }

        internal struct Hit
        {
            public ulong Id;
            public N.Vector3 Point;
            public N.Vector3 Normal;
            public float Distance;
        }

        private readonly Dictionary<ulong, N.Vector3> _forces = new Dictionary<ulong, N.Vector3>();
        private readonly Dictionary<(ulong, ulong), bool> _contacts2D = new Dictionary<(ulong, ulong), bool>();
        private readonly Dictionary<(ulong, ulong), bool> _contacts3D = new Dictionary<(ulong, ulong), bool>();
        internal readonly List<ulong> Found = new List<ulong>();
        internal readonly List<Hit> Hits = new List<Hit>();

        private static N.Vector3 N3(Vector2 v) => new N.Vector3(v.X, v.Y, 0f);

        private bool Enabled(EntityData e, string component) => e.Components.Contains("MercuryEngine." + component) && !e.Disabled.Contains("MercuryEngine." + component);

        private IEnumerable<EntityData> Awake() => Entities.Where(e => !e.Destroying && ActiveInHierarchy(e)).ToList();

        /// <summary>2D colliders: box centre = world position + Offset with half extents Size; circles by Radius.</summary>
        private List<Shape> Shapes2D() => Shapes2D(Awake());

        private List<Shape> Shapes2D(IEnumerable<EntityData> entities)
        {
            var shapes = new List<Shape>();
            foreach (EntityData e in entities)
            {
                N.Vector3 position = ToN(WorldPosition(e.Id)) * new N.Vector3(1f, 1f, 0f);
                foreach (string type in new[] { "BoxCollider2DComponent", "CircleCollider2DComponent" })
                {
                    if (!Enabled(e, type))
                        continue;
                    bool circle = type[0] == 'C';
                    float radius = GetValue<float>(e.Id, type + "_Radius");
                    shapes.Add(new Shape
                    {
                        Id = e.Id, Type = type, Sphere = circle, Layer = e.Layer,
                        Center = position + N3(GetValue<Vector2>(e.Id, type + "_Offset")),
                        Half = circle ? new N.Vector3(radius, radius, 0f) : N3(GetValue<Vector2>(e.Id, type + "_Size")),
                        Trigger = GetValue<bool>(e.Id, type + "_IsTrigger"), Friction = GetValue<float>(e.Id, type + "_Friction"),
                    });
                }
            }
            return shapes;
        }

        /// <summary>3D colliders: boxes of the entity's world scale, the sphere collider a sphere.</summary>
        private List<Shape> Shapes3D() => Shapes3D(Awake());

        private List<Shape> Shapes3D(IEnumerable<EntityData> entities)
        {
            var shapes = new List<Shape>();
            foreach (EntityData e in entities)
                foreach (string component in e.Components.Where(c => c.EndsWith("Collider3DComponent")).ToList())
                {
                    string type = component.Substring("MercuryEngine.".Length);
                    if (e.Disabled.Contains(component))
                        continue;
                    N.Vector3 half = N.Vector3.Abs(ToN(LossyScale(e))) * 0.5f;
                    bool sphere = type == "SphereCollider3DComponent";
                    float radius = Math.Max(half.X, Math.Max(half.Y, half.Z));
                    shapes.Add(new Shape
                    {
                        Id = e.Id, Type = type, Sphere = sphere, Layer = e.Layer, Center = ToN(WorldPosition(e.Id)),
                        Half = sphere ? new N.Vector3(radius) : half, Trigger = GetValue<bool>(e.Id, type + "_IsTrigger"),
                    });
                }
            return shapes;
        }

        /// <summary>
        /// Where the ray enters the shape grown by inflate; a ray that starts inside a shape does
        /// not hit it.
        /// </summary>
        private static bool RayHit(Shape s, N.Vector3 origin, N.Vector3 dir, float inflate, int dims, out float t, out N.Vector3 normal)
        {
            normal = N.Vector3.Zero;
            t = 0f;
            if (s.Sphere)
            {
                float r = s.Half.X + inflate;
                N.Vector3 m = origin - s.Center;
                float b = N.Vector3.Dot(m, dir), c = m.LengthSquared() - r * r;
                if (c < 0f || b > 0f || b * b - c < 0f)
                    return false;
                t = -b - MathF.Sqrt(b * b - c);
                normal = N.Vector3.Normalize(origin + dir * t - s.Center);
                return true;
            }
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            for (int a = 0; a < dims; a++)
            {
                float o = origin[a], d = dir[a], lo = s.Center[a] - s.Half[a] - inflate, hi = s.Center[a] + s.Half[a] + inflate;
                if (MathF.Abs(d) < 1e-9f)
                {
                    if (o < lo || o > hi)
                        return false;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2)
                    (t1, t2) = (t2, t1);
                if (t1 > tMin)
                {
                    tMin = t1;
                    normal = N.Vector3.Zero;
                    normal[a] = d > 0f ? -1f : 1f;
                }
                tMax = Math.Min(tMax, t2);
            }
            t = tMin;
            return tMin <= tMax && tMin >= 0f;
        }

        internal List<Hit> Cast(bool twoD, N.Vector3 origin, N.Vector3 direction, float distance, int mask, bool triggers, float inflate = 0f)
        {
            var hits = new List<Hit>();
            if (direction.LengthSquared() == 0f)
                return hits;
            N.Vector3 dir = N.Vector3.Normalize(direction);
            foreach (Shape s in twoD ? Shapes2D() : Shapes3D())
                if (LayerMask.Contains(mask, s.Layer) && (triggers || !s.Trigger)
                    && RayHit(s, origin, dir, inflate, twoD ? 2 : 3, out float t, out N.Vector3 normal) && t <= distance)
                    hits.Add(new Hit { Id = s.Id, Point = origin + dir * t, Normal = normal, Distance = t });
            return hits.OrderBy(h => h.Distance).ToList();
        }

        private static float Gap(Shape s, N.Vector3 point)
        {
            if (s.Sphere)
                return N.Vector3.Distance(point, s.Center) - s.Half.X;
            return N.Vector3.Distance(point, N.Vector3.Clamp(point, s.Center - s.Half, s.Center + s.Half));
        }

        internal int Overlap(bool twoD, N.Vector3 point, float radius, int mask, bool triggers)
        {
            Found.Clear();
            Found.AddRange((twoD ? Shapes2D() : Shapes3D())
                .Where(s => LayerMask.Contains(mask, s.Layer) && (triggers || !s.Trigger) && Gap(s, point) <= radius)
                .Select(s => s.Id).Distinct());
            return Found.Count;
        }

        /// <summary>Boxed hit struct with its internal EntityID set, for the out argument.</summary>
        internal static object ToHit(Type type, Hit hit, bool twoD)
        {
            object boxed = Activator.CreateInstance(type);
            type.GetField("EntityID", Any).SetValue(boxed, hit.Id);
            type.GetField("Distance").SetValue(boxed, hit.Distance);
            type.GetField("Point").SetValue(boxed, twoD ? new Vector2(hit.Point.X, hit.Point.Y) : FromN(hit.Point));
            type.GetField("Normal").SetValue(boxed, twoD ? new Vector2(hit.Normal.X, hit.Normal.Y) : FromN(hit.Normal));
            return boxed;
        }

        internal void AddForce(ulong id, N.Vector3 force) => _forces[id] = (_forces.TryGetValue(id, out N.Vector3 f) ? f : N.Vector3.Zero) + force;

        private N.Vector3 TakeForce(ulong id)
        {
            _forces.Remove(id, out N.Vector3 f);
            return f;
        }

        /// <summary>
        /// One fixed step of 2D: dynamic bodies take gravity x GravityScale and forces (mass 1),
        /// kinematic ones keep their velocity; then dynamic bodies are pushed out of solids and,
        /// resting on one, lose sideways speed by friction. Bodies without FixedRotation turn.
        /// </summary>
        private void StepPhysics2D()
        {
            const float dt = FixedDeltaTime;
            Vector2 gravity = GetValue<Vector2>(0, "Physics2D_Gravity");
            foreach (EntityData e in Awake().Where(e => Enabled(e, "Rigidbody2DComponent")))
            {
                int type = GetValue<int>(e.Id, "Rigidbody2DComponent_BodyType");
                N.Vector3 force = TakeForce(e.Id);
                if (type == 0)
                    continue;
                Vector2 v = GetValue<Vector2>(e.Id, "Rigidbody2DComponent_Velocity");
                Vector2 fall = gravity * GetValue<float>(e.Id, "Rigidbody2DComponent_GravityScale");
                if (type == 1)
                    v += (fall + new Vector2(force.X, force.Y)) * dt;
                Vector3 p = WorldPosition(e.Id);
                SetWorldPosition(e, new Vector3(p.X + v.X * dt, p.Y + v.Y * dt, p.Z));
                if (type == 1)
                {
                    N.Vector3 pushed = PushOut(e, Shapes2D(new[] { e }), Shapes2D(), N3(v), 2, out float friction);
                    float slow = friction * fall.Length * dt;
                    v = new Vector2(MathF.Abs(pushed.X) <= slow ? 0f : pushed.X - MathF.Sign(pushed.X) * slow, pushed.Y);
                }
                SetValue(e.Id, "Rigidbody2DComponent_Velocity", v);
                if (!GetValue<bool>(e.Id, "Rigidbody2DComponent_FixedRotation"))
                    SetEuler(e, e.Euler + new Vector3(0f, 0f, GetValue<float>(e.Id, "Rigidbody2DComponent_AngularVelocity") * dt));
            }
            Contacts(Shapes2D(), _contacts2D, true);
        }

        /// <summary>
        /// Out of each overlapping solid along the shallowest axis, losing the velocity into it;
        /// friction is the two colliders' mixed friction when it rests on one.
        /// </summary>
        private N.Vector3 PushOut(EntityData body, List<Shape> mine, List<Shape> solids, N.Vector3 v, int dims, out float friction)
        {
            friction = 0f;
            foreach (Shape other in solids.Where(s => s.Id != body.Id && !s.Trigger))
                foreach (Shape shape in mine.Where(s => !s.Trigger))
                {
                    N.Vector3 gap = shape.Center - other.Center, depth = shape.Half + other.Half - N.Vector3.Abs(gap);
                    int axis = 0;
                    for (int a = 1; a < dims; a++)
                        if (depth[a] <= depth[axis])
                            axis = a;
                    if (depth[axis] <= 0f)
                        continue;
                    float side = gap[axis] < 0f ? -1f : 1f;
                    N.Vector3 push = N.Vector3.Zero;
                    push[axis] = side * depth[axis];
                    SetWorldPosition(body, WorldPosition(body.Id) + FromN(push));
                    foreach (Shape s in mine)
                        s.Center += push;
                    if (v[axis] * side < 0f) v[axis] = 0f;
                    if (axis == 1 && side > 0f) friction = MathF.Sqrt(shape.Friction * other.Friction);
                }
            return v;
        }

        /// <summary>
        /// Rigidbody3D (unless static) and CharacterController3D move by their velocity, dynamic
        /// bodies also by gravity x GravityScale; both are pushed out of solid 3D colliders (a
        /// body without a collider as a box of its world scale).
        /// </summary>
        private void StepPhysics3D()
        {
            const float dt = FixedDeltaTime;
            foreach (EntityData e in Awake())
            {
                int type = Enabled(e, "Rigidbody3DComponent") ? GetValue<int>(e.Id, "Rigidbody3DComponent_BodyType") : 0;
                string key = type != 0 ? "Rigidbody3DComponent_Velocity"
                    : Enabled(e, "CharacterController3DComponent") ? "CharacterController3DComponent_Velocity" : null;
                if (key == null)
                    continue;
                Vector3 v = GetValue<Vector3>(e.Id, key) + FromN(TakeForce(e.Id)) * dt;
                if (type == 1)
                    v += new Vector3(0f, -9.81f * GetValue<float>(e.Id, "Rigidbody3DComponent_GravityScale") * dt, 0f);
                SetWorldPosition(e, WorldPosition(e.Id) + v * dt);
                if (type != 2)
                {
                    List<Shape> mine = Shapes3D(new[] { e });
                    if (mine.Count == 0)
                        mine.Add(new Shape { Id = e.Id, Center = ToN(WorldPosition(e.Id)), Half = N.Vector3.Abs(ToN(LossyScale(e))) * 0.5f });
                    v = FromN(PushOut(e, mine, Shapes3D(), ToN(v), 3, out _));
                }
                SetValue(e.Id, key, v);
            }
            Contacts(Shapes3D(), _contacts3D, false);
        }

        /// <summary>
        /// Overlapping pairs, and those closer than a contact skin, call Enter once and Exit when
        /// they part.
        /// </summary>
        private void Contacts(List<Shape> shapes, Dictionary<(ulong, ulong), bool> contacts, bool twoD)
        {
            const float touch = 0.03f;
            var now = new Dictionary<(ulong, ulong), bool>();
            for (int i = 0; i < shapes.Count; i++)
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Shape a = shapes[i], b = shapes[j];
                    if (a.Id == b.Id)
                        continue;
                    N.Vector3 gap = N.Vector3.Abs(a.Center - b.Center) - a.Half - b.Half;
                    bool touching = a.Sphere && b.Sphere
                        ? N.Vector3.Distance(a.Center, b.Center) <= a.Half.X + b.Half.X + touch
                        : gap.X <= touch && gap.Y <= touch && (twoD || gap.Z <= touch);
                    var key = a.Id < b.Id ? (a.Id, b.Id) : (b.Id, a.Id);
                    if (touching)
                        now[key] = (now.TryGetValue(key, out bool t) && t) || a.Trigger || b.Trigger;
                }
            foreach (var pair in now.Where(p => !contacts.ContainsKey(p.Key)).ToList())
                Notify(pair.Key, pair.Value, twoD, true);
            foreach (var pair in contacts.Where(p => !now.ContainsKey(p.Key)).ToList())
                Notify(pair.Key, pair.Value, twoD, false);
            contacts.Clear();
            foreach (var pair in now)
                contacts[pair.Key] = pair.Value;
        }

        private void Notify((ulong A, ulong B) pair, bool trigger, bool twoD, bool enter)
        {
            string name = (trigger ? "OnTrigger" : "OnCollision") + (twoD ? "2D" : "") + (enter ? "Enter" : "Exit");
            MethodInfo callback = s_Entity.GetMethod(name);
            foreach ((ulong self, ulong other) in new[] { (pair.A, pair.B), (pair.B, pair.A) })
                foreach (ScriptData s in Scripts(self))
                    Run(s, name, () => callback.Invoke(s.Instance, new object[] { new MercuryEngine.Entity(other) }));
        }

        private void ForgetContacts(ulong id)
        {
            foreach (var contacts in new[] { _contacts2D, _contacts3D })
                foreach (var key in contacts.Keys.Where(k => k.Item1 == id || k.Item2 == id).ToList())
                    contacts.Remove(key);
        }
    }
}
