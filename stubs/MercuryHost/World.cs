// Plain stand-in for the native MercuryEngine host (see README.md): the world of entities and
// scripts, run frame by frame the way the engine calls into the scripts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using MercuryEngine;

namespace MercuryHost
{
    /// <summary>One entity of the world or of a prefab template.</summary>
    public sealed class EntityData
    {
        public ulong Id;
        public string Name = "Entity";
        public string Tag = "";
        public int Layer;
        public bool ActiveSelf = true;
        public ulong Parent;
        public readonly List<ulong> Children = new List<ulong>();
        public bool DontDestroyOnLoad;
        public bool IsTemplate;
        public bool Destroying;
        public readonly HashSet<string> Components = new HashSet<string> { typeof(TransformComponent).FullName };
        public readonly HashSet<string> Disabled = new HashSet<string>();
        public readonly List<ScriptData> Scripts = new List<ScriptData>();
        public Vector3 Translation;
        public Vector3 Scale = new Vector3(1f, 1f, 1f);
        public Quaternion Rotation = new Quaternion(0f, 0f, 0f, 1f);
        public Vector3 Euler;
    }

    /// <summary>A script instance, held by a GCHandle as the engine holds it.</summary>
    public sealed class ScriptData
    {
        public MercuryEngine.Entity Instance;
        public GCHandle Handle;
        public bool Created;
        public bool Started;
    }

    public sealed partial class World
    {
        public const float FixedDeltaTime = 1f / 60f;

        private static readonly BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly MethodInfo s_SetID = typeof(MercuryEngine.Entity).GetMethod("SetID", Any);
        private static readonly MethodInfo s_Tick = typeof(MercuryEngine.Entity).GetMethod("__TickCoroutines", Any);
        private static readonly MethodInfo s_OnDestroyed = typeof(MercuryEngine.Entity).GetMethod("__OnDestroy", Any);

        public static World Current { get; private set; }

        public string AssetRoot { get; }
        public string[] Layers { get; }
        public int ScreenWidth = 1920;
        public int ScreenHeight = 1080;
        public float DeltaTime = 1f / 60f;
        public string ActiveScene { get; private set; } = "";
        public bool ExitRequested { get; internal set; }
        public int FrameCount { get; private set; }

        public readonly List<(string Level, string Message)> Log = new List<(string, string)>();

        private readonly Dictionary<ulong, EntityData> _entities = new Dictionary<ulong, EntityData>();
        private readonly List<ulong> _order = new List<ulong>();
        private readonly Dictionary<string, Action<World>> _scenes = new Dictionary<string, Action<World>>();
        private readonly Dictionary<ulong, ulong> _prefabs = new Dictionary<ulong, ulong>();
        private readonly List<ulong> _destroyQueue = new List<ulong>();
        private ulong _nextId = 1;
        private string _sceneToLoad;
        private float _fixedAccumulator;

        private World(string assetRoot, string[] layers)
        {
            AssetRoot = assetRoot;
            Layers = layers ?? new[] { "Default" };
        }

        /// <summary>
        /// Starts a new world on the asset root and layer table (index = layer), as play mode
        /// starts: the play-start hooks run first.
        /// </summary>
        public static World Start(string assetRoot, string[] layers, int screenWidth = 1920, int screenHeight = 1080)
        {
            Current = new World(assetRoot, layers) { ScreenWidth = screenWidth, ScreenHeight = screenHeight };
            typeof(MessageBus).GetMethod("Clear", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            Type hooks = typeof(MercuryEngine.Entity).Assembly.GetType("MercuryEngine.PlayStartHooks");
            int ran = (int)hooks.GetMethod("RunAll", BindingFlags.Static | BindingFlags.Public).Invoke(null, null);
            if (ran < 0)
                Current.Print("Warn", $"{-ran} play-start hooks ran, and at least one of them threw");
            return Current;
        }

        // ---------- Entities ----------

        public EntityData Data(ulong id) => _entities.TryGetValue(id, out EntityData e) ? e : null;

        public IEnumerable<EntityData> Entities => _order.Select(Data).Where(e => e != null && !e.IsTemplate);

        /// <summary>Creates an entity; under a prefab template it becomes part of that template.</summary>
        public ulong CreateEntity(string name, ulong parent = 0, string tag = "", int layer = 0, bool active = true, params Type[] components)
        {
            var e = new EntityData { Id = _nextId++, Name = name, Tag = tag ?? "", Layer = layer, ActiveSelf = active };
            _entities[e.Id] = e;
            _order.Add(e.Id);
            foreach (Type component in components)
                e.Components.Add(component.FullName);
            if (parent != 0)
                Reparent(e, parent);
            return e.Id;
        }

        /// <summary>The first entity of that name in creation order, active or not.</summary>
        public MercuryEngine.Entity Find(string name)
        {
            EntityData e = Entities.FirstOrDefault(x => x.Name == name && !x.Destroying);
            return e != null ? new MercuryEngine.Entity(e.Id) : null;
        }

        public bool ActiveInHierarchy(EntityData e)
        {
            for (; e != null; e = Data(e.Parent))
                if (!e.ActiveSelf)
                    return false;
            return true;
        }

        internal void Reparent(EntityData e, ulong parent)
        {
            Data(e.Parent)?.Children.Remove(e.Id);
            EntityData p = Data(parent);
            e.Parent = p != null ? parent : 0;
            if (p == null)
                return;
            p.Children.Add(e.Id);
            e.IsTemplate = p.IsTemplate;
        }

        internal IEnumerable<EntityData> Subtree(EntityData e)
        {
            yield return e;
            foreach (ulong child in e.Children.ToArray())
                foreach (EntityData d in Subtree(Data(child)))
                    yield return d;
        }

        internal void SetActive(EntityData e, bool active)
        {
            var before = Subtree(e).Select(x => (x, ActiveInHierarchy(x))).ToList();
            e.ActiveSelf = active;
            foreach ((EntityData x, bool was) in before)
            {
                bool now = ActiveInHierarchy(x);
                if (was == now || x.IsTemplate)
                    continue;
                foreach (ScriptData s in x.Scripts.ToArray())
                {
                    if (now && !s.Created)
                        Create(s);
                    Run(s, now ? "OnEnable" : "OnDisable", now ? (Action)s.Instance.OnEnable : s.Instance.OnDisable);
                }
            }
        }

        internal void Destroy(ulong id)
        {
            if (Data(id) != null && !_destroyQueue.Contains(id))
                _destroyQueue.Add(id);
        }

        private void DestroyNow(EntityData e)
        {
            if (!_entities.ContainsKey(e.Id))
                return;
            e.Destroying = true;
            foreach (ScriptData s in e.Scripts.Where(s => s.Created))
            {
                Run(s, "OnDestroy", s.Instance.OnDestroy);
                s_OnDestroyed.Invoke(s.Instance, null);
            }
            foreach (ulong child in e.Children.ToArray())
                DestroyNow(Data(child));
            foreach (ScriptData s in e.Scripts)
                s.Handle.Free();
            Data(e.Parent)?.Children.Remove(e.Id);
            _entities.Remove(e.Id);
            _order.Remove(e.Id);
            _values.Remove(e.Id);
            ForgetContacts(e.Id);
        }

        // ---------- Scripts ----------

        /// <summary>
        /// Adds a script with its fields set the way the scene loader sets them: Entity fields by
        /// entity ID (or Entity), asset fields by handle, enum fields by member name, others as
        /// values. OnCreate follows once the entity is active and the build is done.
        /// </summary>
        public T AddScript<T>(ulong id, params (string Field, object Value)[] fields) where T : MercuryEngine.Entity, new()
            => (T)AddScript(id, typeof(T), fields);

        public MercuryEngine.Entity AddScript(ulong id, Type type, params (string Field, object Value)[] fields)
        {
            ScriptData s = Attach(id, type);
            foreach ((string field, object value) in fields)
                SetField(s.Instance, field, value);
            return s.Instance;
        }

        private ScriptData Attach(ulong id, Type type)
        {
            var instance = (MercuryEngine.Entity)Activator.CreateInstance(type);
            s_SetID.Invoke(instance, new object[] { id });
            var s = new ScriptData { Instance = instance, Handle = GCHandle.Alloc(instance) };
            Data(id).Scripts.Add(s);
            return s;
        }

        /// <summary>OnCreate for every script not created yet whose entity is active.</summary>
        public void Flush()
        {
            foreach (EntityData e in Entities.ToList())
                if (ActiveInHierarchy(e))
                    foreach (ScriptData s in e.Scripts.ToArray())
                        if (!s.Created)
                            Create(s);
        }

        private void Create(ScriptData s)
        {
            s.Created = true;
            Run(s, "OnCreate", s.Instance.OnCreate);
        }

        /// <summary>A script that throws is logged and the frame goes on, as in the engine.</summary>
        internal void Run(ScriptData s, string what, Action call)
        {
            try { call(); }
            catch (Exception ex)
            {
                ex = ex is TargetInvocationException { InnerException: not null } ? ex.InnerException : ex;
                Print("Error", $"{s.Instance.GetType().FullName}.{what} threw {ex.GetType().Name}: {ex.Message}\n{ex.StackTrace}");
            }
        }

        internal IEnumerable<ScriptData> Scripts(ulong id) => Data(id)?.Scripts.Where(s => s.Created).ToArray() ?? Array.Empty<ScriptData>();

        // ---------- Scenes and prefabs ----------

        public void RegisterScene(string name, Action<World> build) => _scenes[name] = build;

        /// <summary>Loads a scene now, as the engine does at the end of the frame that asked for it.</summary>
        public void LoadScene(string path)
        {
            string name = Path.GetFileNameWithoutExtension(path ?? "");
            if (!_scenes.TryGetValue(name, out Action<World> build))
            {
                Print("Error", $"Scene '{path}' not found");
                return;
            }
            var kept = new HashSet<ulong>(Entities.Where(e => e.DontDestroyOnLoad).SelectMany(Subtree).Select(e => e.Id));
            foreach (EntityData e in Entities.Where(e => kept.Contains(e.Id) && !kept.Contains(e.Parent)).ToList())
                Reparent(e, 0);
            foreach (EntityData e in Entities.Where(e => !kept.Contains(e.Id) && e.Parent == 0).ToList())
                DestroyNow(e);
            ActiveScene = name;
            build(this);
            Flush();
        }

        internal void QueueScene(string path) => _sceneToLoad = path;

        /// <summary>
        /// Creates the root of a prefab template registered under an asset handle; entities created
        /// under it belong to the template and take no part in the world.
        /// </summary>
        public ulong CreatePrefab(ulong handle, string name, string tag = "", int layer = 0, params Type[] components)
        {
            ulong root = CreateEntity(name, 0, tag, layer, true, components);
            Data(root).IsTemplate = true;
            _prefabs[handle] = root;
            _loaded.Add(handle);
            return root;
        }

        internal ulong Instantiate(ulong handle)
        {
            if (!_prefabs.TryGetValue(handle, out ulong root) || Data(root) == null)
                return 0;
            var map = new Dictionary<ulong, ulong>();
            List<EntityData> nodes = Subtree(Data(root)).ToList();
            foreach (EntityData t in nodes)
            {
                ulong id = CreateEntity(t.Name, t.Id == root ? 0 : map[t.Parent], t.Tag, t.Layer, t.ActiveSelf);
                EntityData c = Data(id);
                c.Components.UnionWith(t.Components);
                c.Disabled.UnionWith(t.Disabled);
                (c.Translation, c.Scale, c.Rotation, c.Euler) = (t.Translation, t.Scale, t.Rotation, t.Euler);
                if (_values.TryGetValue(t.Id, out var values))
                    _values[id] = new Dictionary<string, object>(values);
                map[t.Id] = id;
            }
            foreach (EntityData t in nodes)
                foreach (ScriptData s in t.Scripts)
                    CopyFields(s.Instance, Attach(map[t.Id], s.Instance.GetType()).Instance, map);
            Flush();
            return map[root];
        }

        // ---------- Frames ----------

        /// <summary>
        /// Runs frames: fixed steps (OnFixedUpdate, then physics and contacts), OnStart for new
        /// scripts, OnUpdate with the coroutine tick, then the frame's destroys and scene load.
        /// </summary>
        public void Step(int frames = 1)
        {
            for (int f = 0; f < frames; f++)
            {
                Flush();
                BeginInputFrame();
                _fixedAccumulator += DeltaTime;
                while (_fixedAccumulator >= FixedDeltaTime - 1e-6f)
                {
                    _fixedAccumulator -= FixedDeltaTime;
                    foreach (ScriptData s in Live())
                        Run(s, "OnFixedUpdate", s.Instance.OnFixedUpdate);
                    StepPhysics2D();
                    StepPhysics3D();
                }
                foreach (ScriptData s in Live())
                    if (!s.Started)
                    {
                        s.Started = true;
                        Run(s, "OnStart", s.Instance.OnStart);
                    }
                foreach (ScriptData s in Live())
                {
                    Run(s, "OnUpdate", s.Instance.OnUpdate);
                    Run(s, "coroutines", () => s_Tick.Invoke(s.Instance, null));
                }
                StepServices();
                foreach (ulong id in _destroyQueue.ToList())
                    if (Data(id) is EntityData e)
                        DestroyNow(e);
                _destroyQueue.Clear();
                if (_sceneToLoad != null)
                {
                    string scene = _sceneToLoad;
                    _sceneToLoad = null;
                    LoadScene(scene);
                }
                FrameCount++;
            }
        }

        /// <summary>Each created script of an entity that is still active when its turn comes.</summary>
        private IEnumerable<ScriptData> Live()
        {
            foreach (EntityData e in Entities.ToList())
                foreach (ScriptData s in e.Scripts.ToArray())
                    if (s.Created && _entities.ContainsKey(e.Id) && ActiveInHierarchy(e))
                        yield return s;
        }

        public void Print(string level, string message)
        {
            Log.Add((level, message));
            Console.WriteLine($"[{level}] {message}");
        }
    }
}
