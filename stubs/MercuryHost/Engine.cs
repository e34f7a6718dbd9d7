// Plain stand-in for the native MercuryEngine host (see README.md): the one entry that every
// bound internal call of MercuryEngine.dll forwards to.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MercuryEngine;

namespace MercuryHost
{
    public static partial class Engine
    {
        private static readonly Type s_Calls = typeof(MercuryEngine.Entity).Assembly.GetType("MercuryEngine.InternalCalls");
        private static readonly Dictionary<string, MethodInfo> s_Signatures = new Dictionary<string, MethodInfo>();

        /// <summary>
        /// Called by every bound extern with its name and arguments; ref and out arguments are
        /// read back from the array afterwards.
        /// </summary>
        public static object Call(string name, object[] args)
        {
            World world = World.Current ?? throw new InvalidOperationException("No world is running: start one with World.Start");
            if (!s_Signatures.TryGetValue(name, out MethodInfo signature))
                s_Signatures[name] = signature = s_Calls.GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic);

            object result = s_Handlers.TryGetValue(name, out Func<World, object[], object> handler)
                ? handler(world, args)
                : world.Generic(name, signature, args);

            // Value types cannot come back as null: an unset value is its default.
            ParameterInfo[] parameters = signature.GetParameters();
            for (int i = 0; i < parameters.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                if (type.IsByRef && args[i] == null && type.GetElementType().IsValueType)
                    args[i] = Activator.CreateInstance(type.GetElementType());
            }
            if (result == null && signature.ReturnType.IsValueType && signature.ReturnType != typeof(void))
                result = Activator.CreateInstance(signature.ReturnType);
            return result;
        }
    }

    public sealed partial class World
    {
        /// <summary>Values a property reads before anything set it, where that is not the type's default.</summary>
        private static readonly Dictionary<string, object> s_Defaults = new Dictionary<string, object>
        {
            ["Physics2D_Gravity"] = new Vector2(0f, -9.81f),
            ["Rigidbody2DComponent_GravityScale"] = 1f,
            ["Rigidbody3DComponent_GravityScale"] = 1f,
            ["BoxCollider2DComponent_Friction"] = 0.6f,
            ["CircleCollider2DComponent_Friction"] = 0.6f,
            ["AudioSourceComponent_Volume"] = 1f,
            ["AudioSourceComponent_Pitch"] = 1f,
            ["Cursor_Visible"] = true,
            ["UIInteractableComponent_Interactable"] = true,
        };

        // Stored values: per entity (0 for global settings), under "Owner_Property" plus the
        // call's other arguments.
        private readonly Dictionary<ulong, Dictionary<string, object>> _values = new Dictionary<ulong, Dictionary<string, object>>();

        public object GetValue(ulong id, string key)
        {
            if (_values.TryGetValue(id, out var values) && values.TryGetValue(key, out object value))
                return value;
            s_Defaults.TryGetValue(key, out value);
            return value;
        }

        public T GetValue<T>(ulong id, string key) => GetValue(id, key) is T value ? value : default;

        internal void RemoveValues(ulong id, string prefix)
        {
            if (_values.TryGetValue(id, out var values))
                foreach (string key in values.Keys.Where(k => k.StartsWith(prefix)).ToList())
                    values.Remove(key);
        }

        public void SetValue(ulong id, string key, object value)
        {
            if (!_values.TryGetValue(id, out var values))
                _values[id] = values = new Dictionary<string, object>();
            values[key] = value;
        }

        /// <summary>
        /// The shared rule for calls without a handler of their own: X_SetY(id, ..., value) stores
        /// the value and X_GetY(id, ...) reads it back, as its result or through its last ref/out
        /// argument.
        /// </summary>
        internal object Generic(string name, MethodInfo signature, object[] args)
        {
            ParameterInfo[] parameters = signature.GetParameters();
            int split = name.IndexOf('_');
            string member = name.Substring(split + 1);
            int first = parameters.Length > 0 && parameters[0].Name == "entityID" ? 1 : 0;
            ulong id = first == 1 ? (ulong)args[0] : 0;

            if (member.StartsWith("Set") && parameters.Length > first)
            {
                SetValue(id, Key(name, split, args, first, args.Length - 1), args[args.Length - 1]);
                return null;
            }
            if (member.StartsWith("Get"))
            {
                bool byRef = parameters.Length > first && parameters[parameters.Length - 1].ParameterType.IsByRef;
                object value = GetValue(id, Key(name, split, args, first, byRef ? args.Length - 1 : args.Length));
                if (!byRef)
                    return value;
                args[args.Length - 1] = value;
                return null;
            }
            throw new NotSupportedException("MercuryHost has no handler for " + name);
        }

        private static string Key(string name, int split, object[] args, int from, int to)
        {
            string key = name.Substring(0, split + 1) + name.Substring(split + 4);
            for (int i = from; i < to; i++)
                key += "|" + args[i];
            return key;
        }
    }
}
