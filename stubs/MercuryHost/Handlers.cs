// Plain stand-in for the native MercuryEngine host (see README.md): the internal calls with a
// behaviour of their own. Every other call goes through World.Generic.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using MercuryEngine;
using N = System.Numerics;

namespace MercuryHost
{
    public static partial class Engine
    {
        private static EntityData E(World w, object[] a) => w.Data((ulong)a[0]) ?? throw new InvalidOperationException($"Entity {a[0]} does not exist");
        private static ulong Id(object[] a) => (ulong)a[0];
        private static N.Vector3 V(object v) => v is Vector2 v2 ? new N.Vector3(v2.X, v2.Y, 0f) : new N.Vector3(((Vector3)v).X, ((Vector3)v).Y, ((Vector3)v).Z);

        private static object Found(List<ulong> ids, int index) => index >= 0 && index < ids.Count ? ids[index] : 0UL;

        /// <summary>A ray (origin, direction, distance, mask[, triggers]) whose nearest hit goes to the out argument.</summary>
        private static bool Cast(World w, object[] a, bool twoD, int outIndex, float inflate)
        {
            List<World.Hit> hits = w.Cast(twoD, V(a[0]), V(a[1]), (float)a[2], (int)a[3], !twoD || (bool)a[4], inflate);
            if (hits.Count > 0)
                a[outIndex] = World.ToHit(twoD ? typeof(RaycastHit2D) : typeof(RaycastHit), hits[0], twoD);
            return hits.Count > 0;
        }

        /// <summary>Play and Stop set the state; Pause and UnPause act only on a playing or paused source.</summary>
        private static object Audio(World w, object[] a, string verb)
        {
            ulong id = Id(a);
            bool playing = w.GetValue<bool>(id, "AudioSource_Playing"), paused = w.GetValue<bool>(id, "AudioSource_Paused");
            (playing, paused) = verb switch
            {
                "Play" => (true, false),
                "Stop" => (false, false),
                "Pause" => (false, playing || paused),
                _ => (playing || paused, false),
            };
            // Only the two flags change in this stub; no audio is loaded or played, unlike a real
            // audio source, which makes sound on Play.
            w.SetValue(id, "AudioSource_Playing", playing);
            w.SetValue(id, "AudioSource_Paused", paused);
            return null;
        }

        private static readonly List<ulong> s_Found = new List<ulong>();

        private static readonly Dictionary<string, Func<World, object[], object>> s_Handlers = new Dictionary<string, Func<World, object[], object>>
        {
            // Entities and scripts
            ["Entity_Create"] = (w, a) => w.CreateEntity((string)a[0]),
            ["Entity_Destroy"] = (w, a) => { w.Destroy(Id(a)); return null; },
            ["Entity_Exists"] = (w, a) => w.Data(Id(a)) != null,
            ["Entity_GetName"] = (w, a) => E(w, a).Name,
            ["Entity_SetName"] = (w, a) => E(w, a).Name = (string)a[1],
            ["Entity_GetTag"] = (w, a) => E(w, a).Tag,
            ["Entity_SetTag"] = (w, a) => E(w, a).Tag = (string)a[1] ?? "",
            ["Entity_GetLayer"] = (w, a) => E(w, a).Layer,
            ["Entity_SetLayer"] = (w, a) => E(w, a).Layer = (int)a[1],
            ["Entity_GetParent"] = (w, a) => E(w, a).Parent,
            ["Entity_SetParent"] = (w, a) => { w.Reparent(E(w, a), (ulong)a[1]); return null; },
            ["Entity_ChildCount"] = (w, a) => E(w, a).Children.Count,
            ["Entity_GetChild"] = (w, a) => Found(E(w, a).Children, (int)a[1]),
            ["Entity_GetActiveSelf"] = (w, a) => E(w, a).ActiveSelf,
            ["Entity_GetActiveInHierarchy"] = (w, a) => w.ActiveInHierarchy(E(w, a)),
            ["Entity_SetActive"] = (w, a) => { w.SetActive(E(w, a), (bool)a[1]); return null; },
            ["Entity_SetDontDestroyOnLoad"] = (w, a) => E(w, a).DontDestroyOnLoad = (bool)a[1],
            ["Entity_FindEntityByName"] = (w, a) => w.Find((string)a[0])?.ID ?? 0UL,
            ["Entity_AddComponent"] = (w, a) => E(w, a).Components.Add(((Type)a[1]).FullName),
            ["Entity_HasComponent"] = (w, a) => E(w, a).Components.Contains(((Type)a[1]).FullName),
            ["Component_GetEnabled"] = (w, a) => !E(w, a).Disabled.Contains(((Type)a[1]).FullName),
            ["Component_SetEnabled"] = (w, a) => (bool)a[2] ? E(w, a).Disabled.Remove(((Type)a[1]).FullName) : E(w, a).Disabled.Add(((Type)a[1]).FullName),
            ["Entity_SendMessage"] = (w, a) =>
            {
                int type = (int)a[2];
                w.SendMessage(Id(a), (string)a[1], type, type == 2 ? a[4] : type == 3 ? a[5] : type == 4 ? (int)a[3] != 0 : a[3]);
                return null;
            },
            ["Entity_FindEntitiesWithScript"] = (w, a) =>
            {
                s_Found.Clear();
                s_Found.AddRange(w.Entities.Where(e => e.Scripts.Any(s => s.Instance.GetType().ToString() == (string)a[0])).Select(e => e.Id));
                return s_Found.Count;
            },
            ["Entity_GetFoundEntity"] = (w, a) => Found(s_Found, (int)a[0]),
            ["Entity_GetScriptInstanceHandle"] = (w, a) =>
            {
                ScriptData s = w.Data(Id(a))?.Scripts.FirstOrDefault(x => x.Instance.GetType().ToString() == (string)a[1]);
                return s != null ? GCHandle.ToIntPtr(s.Handle) : IntPtr.Zero;
            },
            ["Entity_SpawnAsHandle"] = (w, a) =>
            {
                Type type = AppDomain.CurrentDomain.GetAssemblies().Select(x => x.GetType((string)a[0])).FirstOrDefault(t => t != null);
                if (type == null)
                    return IntPtr.Zero;
                ulong id = w.CreateEntity(type.Name);
                w.AddScript(id, type);
                w.Flush();
                return GCHandle.ToIntPtr(w.Data(id).Scripts[0].Handle);
            },

            // Transform
            ["TransformComponent_GetTranslation"] = (w, a) => a[1] = E(w, a).Translation,
            ["TransformComponent_SetTranslation"] = (w, a) => E(w, a).Translation = (Vector3)a[1],
            ["TransformComponent_GetScale"] = (w, a) => a[1] = E(w, a).Scale,
            ["TransformComponent_SetScale"] = (w, a) => E(w, a).Scale = (Vector3)a[1],
            ["TransformComponent_GetRotation"] = (w, a) => a[1] = E(w, a).Euler,
            ["TransformComponent_SetRotation"] = (w, a) => { World.SetEuler(E(w, a), (Vector3)a[1]); return null; },
            ["TransformComponent_GetLocalRotationQuat"] = (w, a) => E(w, a).Rotation,
            ["TransformComponent_SetLocalRotationQuat"] = (w, a) => { World.SetRotation(E(w, a), (Quaternion)a[1]); return null; },
            ["TransformComponent_GetWorldRotationQuat"] = (w, a) => w.WorldRotation(E(w, a)),
            ["TransformComponent_SetWorldRotationQuat"] = (w, a) => { w.SetWorldRotation(E(w, a), (Quaternion)a[1]); return null; },
            ["TransformComponent_GetWorldTranslation"] = (w, a) => w.WorldPosition(Id(a)),
            ["TransformComponent_SetWorldTranslation"] = (w, a) => { w.SetWorldPosition(E(w, a), (Vector3)a[1]); return null; },
            ["TransformComponent_GetLossyScale"] = (w, a) => w.LossyScale(E(w, a)),
            ["TransformComponent_TransformVector"] = (w, a) => w.TransformVector(E(w, a), (Vector3)a[1], (bool)a[2], (bool)a[3]),

            // 2D physics
            ["Physics2D_Raycast"] = (w, a) => Cast(w, a, true, 5, 0f),
            ["Physics2D_OverlapCircle"] = (w, a) => w.Overlap(true, V(a[0]), (float)a[1], (int)a[2], (bool)a[3]),
            ["Physics2D_GetOverlap"] = (w, a) => Found(w.Found, (int)a[0]),
            ["Rigidbody2DComponent_GetPosition"] = (w, a) =>
            {
                Vector3 p = w.WorldPosition(Id(a));
                return new Vector2(p.X, p.Y);
            },
            ["Rigidbody2DComponent_SetPosition"] = (w, a) =>
            {
                Vector2 p = (Vector2)a[1];
                w.SetWorldPosition(E(w, a), new Vector3(p.X, p.Y, w.WorldPosition(Id(a)).Z));
                return null;
            },
            ["Rigidbody2DComponent_ApplyForce"] = (w, a) => { w.AddForce(Id(a), V(a[1])); return null; },
            ["Rigidbody2DComponent_ApplyForceAtCenter"] = (w, a) => { w.AddForce(Id(a), V(a[1])); return null; },
            ["Rigidbody2DComponent_ApplyLinearImpulse"] = (w, a) =>
            {
                // This stub adds the impulse straight to the velocity and ignores mass, unlike a
                // physical impulse, which changes velocity by impulse over mass: a body of mass 2
                // given (4, 0) gains 4 here rather than 2.
                w.SetValue(Id(a), "Rigidbody2DComponent_Velocity", w.GetValue<Vector2>(Id(a), "Rigidbody2DComponent_Velocity") + (Vector2)a[1]);
                return null;
            },
            ["Rigidbody2DComponent_ApplyTorque"] = (w, a) =>
            {
                // Torque times the fixed step is added straight to the angular velocity and
                // ignores rotational inertia, which a physical body would divide by.
                w.SetValue(Id(a), "Rigidbody2DComponent_AngularVelocity",
                    w.GetValue<float>(Id(a), "Rigidbody2DComponent_AngularVelocity") + (float)(double)a[1] * World.FixedDeltaTime);
                return null;
            },

            // 3D physics
            ["Physics_Raycast"] = (w, a) => Cast(w, a, false, 4, 0f),
            ["Physics_SphereCast"] = (w, a) =>
            {
                object[] ray = { a[0], a[2], a[3], a[4], null };
                bool hit = Cast(w, ray, false, 4, (float)a[1]);
                a[5] = ray[4];
                return hit;
            },
            ["Physics_RaycastAll"] = (w, a) =>
            {
                w.Hits.Clear();
                w.Hits.AddRange(w.Cast(false, V(a[0]), V(a[1]), (float)a[2], (int)a[3], true));
                return w.Hits.Count;
            },
            ["Physics_GetRayHit"] = (w, a) => World.ToHit(typeof(RaycastHit), w.Hits[(int)a[0]], false),
            ["Physics_OverlapSphere"] = (w, a) => w.Overlap(false, V(a[0]), (float)a[1], (int)a[2], true),
            ["Physics_GetOverlap"] = (w, a) => Found(w.Found, (int)a[0]),
            ["Physics_CheckSphere"] = (w, a) => w.Overlap(false, V(a[0]), (float)a[1], (int)a[2], true) > 0,
            ["Rigidbody3DComponent_AddForce"] = (w, a) => { w.AddForce(Id(a), V(a[1])); return null; },
            ["Rigidbody3DComponent_AddImpulse"] = (w, a) =>
            {
                // As in 2D, the 3D impulse is added to the velocity without dividing by mass.
                w.SetValue(Id(a), "Rigidbody3DComponent_Velocity", w.GetValue<Vector3>(Id(a), "Rigidbody3DComponent_Velocity") + (Vector3)a[1]);
                return null;
            },
            ["Rigidbody3DComponent_MovePosition"] = (w, a) => { w.SetWorldPosition(E(w, a), (Vector3)a[1]); return null; },
            ["CharacterController3DComponent_IsGrounded"] = (w, a) =>
            {
                EntityData e = E(w, a);
                float reach = MathF.Abs(w.LossyScale(e).Y) * 0.5f + 0.05f;
                return w.Cast(false, V(w.WorldPosition(e.Id)), new N.Vector3(0f, -1f, 0f), reach, -1, false).Any(h => h.Id != e.Id);
            },

            // Navigation: a flat mesh with no obstacles
            ["NavMesh_CalculatePath"] = (w, a) =>
            {
                w.PathCorners.Clear();
                w.PathCorners.AddRange(new[] { (Vector3)a[0], (Vector3)a[1] });
                return 2;
            },
            ["NavMesh_GetPathCorner"] = (w, a) => w.PathCorners[(int)a[0]],
            ["NavMesh_SamplePosition"] = (w, a) => (a[2] = a[0]) != null,
            ["NavMeshAgentComponent_SetDestination"] = (w, a) =>
            {
                w.SetValue(Id(a), "NavMeshAgentComponent_Destination", a[1]);
                w.SetValue(Id(a), "NavMeshAgent_HasPath", true);
                return null;
            },
            ["NavMeshAgentComponent_Warp"] = (w, a) => { w.SetWorldPosition(E(w, a), (Vector3)a[1]); return null; },
            ["NavMeshAgentComponent_HasPath"] = (w, a) => w.GetValue<bool>(Id(a), "NavMeshAgent_HasPath"),
            ["NavMeshAgentComponent_IsStopped"] = (w, a) => w.GetValue<bool>(Id(a), "NavMeshAgentComponent_Stopped"),
            ["NavMeshAgentComponent_GetRemainingDistance"] = (w, a) => w.RemainingDistance(Id(a)),

            // Input, time, screen, cursor, application, log
            ["Input_IsKeyDown"] = (w, a) => a[1] = w.KeyDown((int)a[0]),
            ["Input_IsKeyUp"] = (w, a) => a[1] = !w.KeyDown((int)a[0]),
            ["Input_IsKeyPressed"] = (w, a) => w.KeyPressed((int)a[0]),
            ["Input_IsKeyReleased"] = (w, a) => w.KeyReleased((int)a[0]),
            ["Input_IsMouseButtonDown"] = (w, a) => w.MouseDown((int)a[0]),
            ["Input_IsMouseButtonPressed"] = (w, a) => w.MousePressed((int)a[0]),
            ["Input_IsMouseButtonReleased"] = (w, a) => w.MouseReleased((int)a[0]),
            ["Input_AnyKey"] = (w, a) => w.AnyKey,
            ["Input_AnyKeyDown"] = (w, a) => w.AnyKeyDown,
            ["Input_GetMousePosition"] = (w, a) => w.MousePosition,
            ["Input_GetMouseDelta"] = (w, a) => w.MouseDelta,
            ["Input_GetMouseScroll"] = (w, a) => w.MouseScroll,
            ["Input_IsGamepadConnected"] = (w, a) => (int)a[0] == 0 && w.GamepadConnected,
            ["Input_GetGamepadAxis"] = (w, a) => (int)a[0] == 0 && w.GamepadConnected && w.GamepadAxes.TryGetValue((GamepadAxis)(int)a[1], out float v) ? v : 0f,
            ["Input_GetGamepadButton"] = (w, a) => (int)a[0] == 0 && w.GamepadConnected && w.GamepadButtons.Contains((GamepadButton)(int)a[1]),
            ["Time_GetDeltaTime"] = (w, a) => w.DeltaTime,
            ["Time_GetFixedDeltaTime"] = (w, a) => World.FixedDeltaTime,
            ["Screen_GetWidth"] = (w, a) => w.ScreenWidth,
            ["Screen_GetHeight"] = (w, a) => w.ScreenHeight,
            ["Cursor_GetLockMode"] = (w, a) => w.GetValue<int>(0, "Cursor_LockMode"),
            ["Cursor_GetVisible"] = (w, a) => w.GetValue<bool>(0, "Cursor_Visible"),
            ["Cursor_SetState"] = (w, a) =>
            {
                w.SetValue(0, "Cursor_LockMode", a[0]);
                w.SetValue(0, "Cursor_Visible", a[1]);
                return null;
            },
            ["Application_Exit"] = (w, a) => w.ExitRequested = true,
            ["Console_Log"] = (w, a) => { w.Print("Info", (string)a[0]); return null; },
            ["Console_Warn"] = (w, a) => { w.Print("Warn", (string)a[0]); return null; },
            ["Console_Error"] = (w, a) => { w.Print("Error", (string)a[0]); return null; },
            ["Debug_DrawLine"] = (w, a) => { w.Lines.Add(((Vector3)a[0], (Vector3)a[1], (Color)a[2], (float)a[3])); return null; },
            ["LayerMask_NameToLayer"] = (w, a) => Array.IndexOf(w.Layers, (string)a[0]),
            ["LayerMask_LayerToName"] = (w, a) => (int)a[0] >= 0 && (int)a[0] < w.Layers.Length ? w.Layers[(int)a[0]] : "",

            // Assets, scenes, prefabs, meshes
            ["Assets_ReadTextFile"] = (w, a) => w.ReadTextFile((string)a[0]),
            ["AssetManager_Load"] = (w, a) => w.Load((ulong)a[0]),
            ["AssetManager_IsLoaded"] = (w, a) => w.IsLoaded((ulong)a[0]),
            ["AssetManager_UnloadAsset"] = (w, a) => w.Unload((ulong)a[0]),
            ["AssetManager_UnloadUnreferenced"] = (w, a) => w.UnloadUnreferenced(),
            ["AssetManager_LoadedCount"] = (w, a) => w.LoadedCount,
            ["AsyncAssetLoader_Request"] = (w, a) => { w.Request((ulong)a[0]); return null; },
            ["AsyncAssetLoader_Pending"] = (w, a) => w.Pending,
            ["AsyncAssetLoader_Progress"] = (w, a) => w.Progress,
            ["SceneManager_GetActiveSceneName"] = (w, a) => w.ActiveScene,
            ["SceneManager_LoadSceneAsync"] = (w, a) => { w.QueueScene((string)a[0]); return null; },
            ["Prefab_Instantiate"] = (w, a) => w.Instantiate((ulong)a[0]),
            ["MeshAsset_Instantiate"] = (w, a) =>
            {
                if (!w.IsLoaded((ulong)a[0]))
                    return 0UL;
                ulong id = w.CreateEntity((string)a[1], 0, "", 0, true, typeof(MeshComponent));
                w.SetValue(id, "MeshComponent_Mesh", a[0]);
                return id;
            },
            ["Mesh_Create"] = (w, a) => w.CreateMesh(),
            ["Mesh_Update"] = (w, a) => w.MeshExists((ulong)a[0], false),
            ["Mesh_Destroy"] = (w, a) => w.MeshExists((ulong)a[0], true),

            // Audio, particles, animation, tilemaps, lines, buttons
            ["AudioSourceComponent_Play"] = (w, a) => Audio(w, a, "Play"),
            ["AudioSourceComponent_Stop"] = (w, a) => Audio(w, a, "Stop"),
            ["AudioSourceComponent_Pause"] = (w, a) => Audio(w, a, "Pause"),
            ["AudioSourceComponent_UnPause"] = (w, a) => Audio(w, a, "UnPause"),
            ["AudioSourceComponent_IsPlaying"] = (w, a) => w.GetValue<bool>(Id(a), "AudioSource_Playing"),
            ["AudioSourceComponent_PlayOneShot"] = (w, a) => { w.OneShots.Add((Id(a), (ulong)a[1], (float)a[2])); return null; },
            ["ParticleSystemComponent_Play"] = (w, a) => { w.SetValue(Id(a), "Particles_Playing", true); w.SetValue(Id(a), "Particles_Paused", false); return null; },
            ["ParticleSystemComponent_Stop"] = (w, a) => { w.SetValue(Id(a), "Particles_Playing", false); w.SetValue(Id(a), "Particles_Paused", false); return null; },
            ["ParticleSystemComponent_Pause"] = (w, a) => { w.SetValue(Id(a), "Particles_Paused", w.GetValue<bool>(Id(a), "Particles_Playing")); return null; },
            ["ParticleSystemComponent_IsPlaying"] = (w, a) => w.GetValue<bool>(Id(a), "Particles_Playing") && !w.GetValue<bool>(Id(a), "Particles_Paused"),
            ["ParticleSystemComponent_IsPaused"] = (w, a) => w.GetValue<bool>(Id(a), "Particles_Paused"),
            ["ParticleSystemComponent_Emit"] = (w, a) => { w.SetValue(Id(a), "Particles_Count", w.GetValue<int>(Id(a), "Particles_Count") + (int)a[1]); return null; },
            ["ParticleSystemComponent_Clear"] = (w, a) => { w.SetValue(Id(a), "Particles_Count", 0); return null; },
            ["ParticleSystemComponent_GetParticleCount"] = (w, a) => w.GetValue<int>(Id(a), "Particles_Count"),
            ["AnimatorComponent_SetTrigger"] = (w, a) => { w.SetValue(Id(a), "AnimatorComponent_Trigger|" + a[1], true); return null; },
            ["AnimatorComponent_Play"] = (w, a) => { w.SetValue(Id(a), "AnimatorComponent_State", a[1]); return null; },
            ["SpriteAnimationComponent_Restart"] = (w, a) => { w.SetValue(Id(a), "SpriteAnimation_Time", 0f); return null; },
            ["SpriteAnimationComponent_GetTime"] = (w, a) => w.GetValue<float>(Id(a), "SpriteAnimation_Time"),
            ["TilemapComponent_GetTile"] = (w, a) => w.GetValue(Id(a), $"TilemapComponent_Tile|{a[1]}|{a[2]}") is int t ? t : -1,
            ["TilemapComponent_Clear"] = (w, a) => { w.RemoveValues(Id(a), "TilemapComponent_Tile|"); return null; },
            ["LineRendererComponent_SetPositions"] = (w, a) => { w.SetValue(Id(a), "LineRenderer_Positions", ((Vector3[])a[1]).ToList()); return null; },
            ["LineRendererComponent_GetPositionCount"] = (w, a) => w.GetValue<List<Vector3>>(Id(a), "LineRenderer_Positions")?.Count ?? 0,
            ["LineRendererComponent_GetPosition"] = (w, a) => w.GetValue<List<Vector3>>(Id(a), "LineRenderer_Positions")?.ElementAtOrDefault((int)a[1]) ?? default,
            ["LineRendererComponent_SetPosition"] = (w, a) =>
            {
                List<Vector3> positions = w.GetValue<List<Vector3>>(Id(a), "LineRenderer_Positions");
                if (positions != null && (int)a[1] >= 0 && (int)a[1] < positions.Count)
                    positions[(int)a[1]] = (Vector3)a[2];
                return null;
            },
            ["UIButtonComponent_AddListener"] = (w, a) => Listen(w, a, (ulong)a[1], (string)a[2], 0, null),
            ["UIButtonComponent_AddListenerWithArg"] = (w, a) =>
            {
                int type = (int)a[3];
                return Listen(w, a, (ulong)a[1], (string)a[2], type, type == 2 ? a[5] : type == 3 ? a[6] : type == 4 ? (int)a[4] != 0 : type == 5 ? a[7] : a[4]);
            },
            ["UIButtonComponent_ClearListeners"] = (w, a) => w.Listeners.Remove(Id(a)),
            ["UIButtonComponent_GetListenerCount"] = (w, a) => w.Listeners.TryGetValue(Id(a), out var l) ? l.Count : 0,
            ["RectTransformComponent_GetRectSize"] = (w, a) => w.GetValue<Vector2>(Id(a), "RectTransformComponent_SizeDelta"),
        };

        private static object Listen(World w, object[] a, ulong target, string method, int argType, object arg)
        {
            if (!w.Listeners.TryGetValue(Id(a), out var listeners))
                w.Listeners[Id(a)] = listeners = new List<(ulong, string, int, object)>();
            listeners.Add((target, method, argType, arg));
            return null;
        }
    }
}
