// Plain stand-in for the native MercuryEngine host (see README.md): input, time, log, assets,
// audio, navigation and the plain state of the other engine services, as the driver sets them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using MercuryEngine;

namespace MercuryHost
{
    public sealed partial class World
    {
        // ---------- Input: what the driver holds this frame ----------

        public readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        public readonly HashSet<MouseButton> MouseButtons = new HashSet<MouseButton>();
        public readonly HashSet<GamepadButton> GamepadButtons = new HashSet<GamepadButton>();
        public readonly Dictionary<GamepadAxis, float> GamepadAxes = new Dictionary<GamepadAxis, float>();
        public bool GamepadConnected;
        public Vector2 MousePosition;
        public Vector2 MouseDelta;
        public Vector2 MouseScroll;
        private HashSet<int> _keysNow = new HashSet<int>(), _keysBefore = new HashSet<int>();
        private HashSet<int> _mouseNow = new HashSet<int>(), _mouseBefore = new HashSet<int>();

        /// <summary>The frame's input stays readable until the next frame begins.</summary>
        private void BeginInputFrame()
        {
            (_keysBefore, _keysNow) = (_keysNow, new HashSet<int>(Keys.Select(k => (int)k)));
            (_mouseBefore, _mouseNow) = (_mouseNow, new HashSet<int>(MouseButtons.Select(b => (int)b)));
        }

        internal bool KeyDown(int key) => _keysNow.Contains(key);
        internal bool KeyPressed(int key) => _keysNow.Contains(key) && !_keysBefore.Contains(key);
        internal bool KeyReleased(int key) => !_keysNow.Contains(key) && _keysBefore.Contains(key);
        internal bool MouseDown(int b) => _mouseNow.Contains(b);
        internal bool MousePressed(int b) => _mouseNow.Contains(b) && !_mouseBefore.Contains(b);
        internal bool MouseReleased(int b) => !_mouseNow.Contains(b) && _mouseBefore.Contains(b);
        internal bool AnyKey => _keysNow.Count > 0;
        internal bool AnyKeyDown => _keysNow.Except(_keysBefore).Any();

        // ---------- What the scripts asked for, kept for the driver ----------

        public readonly List<(ulong Entity, ulong Clip, float Volume)> OneShots = new List<(ulong, ulong, float)>();
        public readonly List<(Vector3 Start, Vector3 End, Color Color, float Duration)> Lines = new List<(Vector3, Vector3, Color, float)>();

        internal string ReadTextFile(string path)
        {
            string full = Path.Combine(AssetRoot ?? "", path ?? "");
            return File.Exists(full) ? File.ReadAllText(full) : null;
        }

        // ---------- Assets ----------

        private readonly HashSet<ulong> _loaded = new HashSet<ulong>();
        private readonly List<ulong> _requests = new List<ulong>();
        private int _requestsDone;

        internal bool Load(ulong handle)
        {
            if (handle != 0)
                _loaded.Add(handle);
            return handle != 0;
        }
        internal bool IsLoaded(ulong handle) => _loaded.Contains(handle);
        internal bool Unload(ulong handle) => _loaded.Remove(handle);
        internal uint LoadedCount => (uint)_loaded.Count;

        /// <summary>Drops the loaded handles that no stored component value refers to.</summary>
        internal uint UnloadUnreferenced()
        {
            var used = new HashSet<ulong>(_values.Values.SelectMany(v => v.Values).OfType<ulong>());
            return (uint)_loaded.RemoveWhere(h => !used.Contains(h) && !_prefabs.ContainsKey(h));
        }

        internal void Request(ulong handle)
        {
            if (handle != 0 && !_loaded.Contains(handle) && !_requests.Contains(handle))
                _requests.Add(handle);
        }

        internal int Pending => _requests.Count;
        internal float Progress => _requests.Count == 0 ? 1f : (float)_requestsDone / (_requestsDone + _requests.Count);

        // ---------- Audio, UI, navigation, animation: plain state ----------

        internal readonly Dictionary<ulong, List<(ulong Target, string Method, int ArgType, object Arg)>> Listeners =
            new Dictionary<ulong, List<(ulong, string, int, object)>>();

        /// <summary>
        /// A driver click: each listener's method is called on the target's scripts with its
        /// argument; nothing on an inactive entity, a disabled button or one not Interactable.
        /// </summary>
        public void Click(ulong button)
        {
            EntityData e = Data(button);
            if (e == null || !ActiveInHierarchy(e) || !Enabled(e, "UIButtonComponent") || !GetValue<bool>(button, "UIInteractableComponent_Interactable"))
                return;
            if (Listeners.TryGetValue(button, out var listeners))
                foreach (var l in listeners.ToList())
                    SendMessage(l.Target, l.Method, l.ArgType, l.Arg);
        }

        /// <summary>Calls the named method on each script of the entity that takes no argument or this one.</summary>
        internal void SendMessage(ulong id, string method, int argType, object arg)
        {
            if (argType == 5)
                arg = new MercuryEngine.Entity((ulong)arg);
            foreach (ScriptData s in Scripts(id))
            {
                MethodInfo m = s.Instance.GetType().GetMethods(Any).FirstOrDefault(x => x.Name == method &&
                    (argType == 0 ? x.GetParameters().Length == 0
                                  : x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)));
                if (m != null)
                    Run(s, method, () => m.Invoke(s.Instance, argType == 0 ? null : new[] { arg }));
            }
        }

        internal readonly List<Vector3> PathCorners = new List<Vector3>();

        /// <summary>
        /// Per frame: agents walk toward their destination, one async load completes, flipbooks
        /// advance (a looping one wraps at its Duration, another stops there).
        /// </summary>
        private void StepServices()
        {
            foreach (EntityData e in Awake())
            {
                if (Enabled(e, "NavMeshAgentComponent") && GetValue<bool>(e.Id, "NavMeshAgent_HasPath") && !GetValue<bool>(e.Id, "NavMeshAgentComponent_Stopped"))
                {
                    Vector3 to = GetValue<Vector3>(e.Id, "NavMeshAgentComponent_Destination") - WorldPosition(e.Id);
                    float step = GetValue<float>(e.Id, "NavMeshAgentComponent_Speed") * DeltaTime;
                    bool arrives = to.Length <= step;
                    SetWorldPosition(e, WorldPosition(e.Id) + (arrives ? to : to.Normalized * step));
                    SetValue(e.Id, "NavMeshAgentComponent_Velocity", arrives ? new Vector3() : to.Normalized * (step / DeltaTime));
                    SetValue(e.Id, "NavMeshAgent_HasPath", !arrives);
                }
                if (Enabled(e, "SpriteAnimationComponent") && GetValue<bool>(e.Id, "SpriteAnimationComponent_Playing"))
                {
                    float time = GetValue<float>(e.Id, "SpriteAnimation_Time") + DeltaTime;
                    float duration = new MercuryEngine.Entity(e.Id).GetComponent<SpriteAnimationComponent>().Duration;
                    if (duration > 0f && time >= duration)
                    {
                        bool loop = GetValue<bool>(e.Id, "SpriteAnimationComponent_Loop");
                        time = loop ? time % duration : duration;
                        SetValue(e.Id, "SpriteAnimationComponent_Playing", loop);
                    }
                    SetValue(e.Id, "SpriteAnimation_Time", time);
                }
            }
            if (_requests.Count > 0)
            {
                _loaded.Add(_requests[0]);
                _requests.RemoveAt(0);
                _requestsDone = _requests.Count == 0 ? 0 : _requestsDone + 1;
            }
        }

        internal float RemainingDistance(ulong id) => GetValue<bool>(id, "NavMeshAgent_HasPath")
            ? (GetValue<Vector3>(id, "NavMeshAgentComponent_Destination") - WorldPosition(id)).Length : 0f;

        private ulong _nextMesh = 1;
        private readonly HashSet<ulong> _meshes = new HashSet<ulong>();

        internal ulong CreateMesh()
        {
            _meshes.Add(_nextMesh);
            return _nextMesh++;
        }

        internal bool MeshExists(ulong handle, bool destroy) => destroy ? _meshes.Remove(handle) : _meshes.Contains(handle);
    }
}
