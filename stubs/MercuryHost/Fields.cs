// Plain stand-in for the native MercuryEngine host (see README.md): script fields set and copied
// the way the engine's scene loader and prefab cloning set them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using MercuryEngine;

namespace MercuryHost
{
    public sealed partial class World
    {
        private static readonly Type s_Entity = typeof(MercuryEngine.Entity);

        private static object Invoke(MercuryEngine.Entity script, string method, params object[] args) =>
            s_Entity.GetMethod(method, Any).Invoke(script, args);

        /// <summary>
        /// Public fields without [HideInEditor] and non-public ones with [ShowInEditor], of those
        /// that Entity's own field methods reach by name (not a base class's private ones).
        /// </summary>
        public static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != s_Entity; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Any | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic ? f.GetCustomAttribute<HideInEditorAttribute>() == null : f.GetCustomAttribute<ShowInEditorAttribute>() != null)
                        && type.GetField(f.Name, Any)?.DeclaringType == t)
                        yield return f;
        }

        private static bool IsCollection(Type t) => t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));

        private void SetField(MercuryEngine.Entity script, string name, object value)
        {
            FieldInfo field = SerializedFields(script.GetType()).FirstOrDefault(f => f.Name == name);
            if (field == null)
            {
                Print("Warn", $"{script.GetType().FullName} has no serialized field {name}");
                return;
            }
            Type type = field.FieldType;
            if (type == s_Entity)
                Invoke(script, "SetEntityFieldID", name, value is MercuryEngine.Entity e ? e.ID : Convert.ToUInt64(value));
            else if (typeof(AssetReference).IsAssignableFrom(type))
                Invoke(script, "SetPrefabFieldID", name, Convert.ToUInt64(value));
            else if (type.IsEnum)
            {
                Type reflection = s_Entity.Assembly.GetType("MercuryEngine.ScriptReflection");
                string members = (string)reflection.GetMethod("EnumMembers").Invoke(null, new object[] { type.FullName });
                string member = members.Split(';').FirstOrDefault(m => m.StartsWith(value + "="));
                if (member == null)
                    Print("Warn", $"{type.FullName} has no member {value}");
                else
                    Invoke(script, "SetEnumField", name, long.Parse(member.Substring(member.IndexOf('=') + 1)));
            }
            else
                field.SetValue(script, value == null || type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type));
        }

        /// <summary>
        /// Prefab cloning: Entity fields remapped inside the cloned tree, asset fields by handle,
        /// enums by value, arrays and lists through their packed bytes (Entity elements remapped
        /// like Entity fields), the rest as values.
        /// </summary>
        private static void CopyFields(MercuryEngine.Entity from, MercuryEngine.Entity to, Dictionary<ulong, ulong> map)
        {
            foreach (FieldInfo field in SerializedFields(from.GetType()))
            {
                Type type = field.FieldType;
                if (type == s_Entity)
                {
                    ulong id = (ulong)Invoke(from, "GetEntityFieldID", field.Name);
                    Invoke(to, "SetEntityFieldID", field.Name, map.TryGetValue(id, out ulong clone) ? clone : id);
                }
                else if (typeof(AssetReference).IsAssignableFrom(type))
                    Invoke(to, "SetPrefabFieldID", field.Name, Invoke(from, "GetPrefabFieldID", field.Name));
                else if (type.IsEnum)
                    Invoke(to, "SetEnumField", field.Name, Convert.ToInt64(field.GetValue(from)));
                else if (IsCollection(type))
                {
                    int length = (int)Invoke(from, "GetCollectionByteLength", field.Name);
                    IntPtr buffer = Marshal.AllocHGlobal(Math.Max(length, 1));
                    try
                    {
                        Invoke(from, "GetCollectionBytesInto", field.Name, buffer, length);
                        // Entity elements are 8-byte IDs after the int32 count.
                        if ((type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0]) == s_Entity)
                            for (int at = 4; at + 8 <= length; at += 8)
                                if (map.TryGetValue((ulong)Marshal.ReadInt64(buffer, at), out ulong clone))
                                    Marshal.WriteInt64(buffer, at, (long)clone);
                        Invoke(to, "SetCollectionBytes", field.Name, buffer, length);
                    }
                    finally { Marshal.FreeHGlobal(buffer); }
                }
                else
                    field.SetValue(to, field.GetValue(from));
            }
        }
    }
}
