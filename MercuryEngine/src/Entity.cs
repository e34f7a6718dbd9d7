/*
 * Script-side handle to a scene entity, known only by a 64-bit ID that every native call is keyed
 * on, so two wrappers with the same ID compare equal. Besides forwarding transform, hierarchy,
 * tag, layer, message and script lookups to InternalCalls, it gives the native side reflection
 * helpers that read and write a script's Entity, asset, enum and collection fields by name.
 * Collection fields (arrays and List<T>) cross as a byte buffer in two steps:
 * GetCollectionByteLength packs and caches the bytes, then GetCollectionBytesInto copies them out.
 * SetCollectionBytes goes the other way. It also keeps a per-instance coroutine list, which
 * __TickCoroutines steps with Time.DeltaTime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace MercuryEngine
{
    public class Entity
    {
        /// <summary>
        /// ID 0 stands for no entity. Every lookup here turns a 0 handle into null, and both the
        /// bool conversion and Exists report false for it.
        /// </summary>
        private ulong _ID;

        public Entity()
        {
        }

        /// <summary>
        /// Wraps the given ID without checking it; use Exists to ask the engine whether that entity
        /// is still there.
        /// </summary>
        public Entity(ulong id)
        {
            _ID = id;
        }

        /// <summary>
        /// Only asks the engine to destroy the entity by ID; this wrapper keeps its ID afterwards.
        /// </summary>
        public void Destroy()
        {
            InternalCalls.Entity_Destroy(_ID);
        }

        public ulong ID
        {
            get => _ID;
        }

        private void SetID(ulong entityID)
        {
            _ID = entityID;
        }

        /// <summary>
        /// Searches public and non-public instance fields of the runtime script type by name.
        /// Returns the ID of the AssetReference the field holds, or 0 when the field is missing,
        /// null or holds something else.
        /// </summary>
        internal ulong GetPrefabFieldID(string fieldName)
        {
            FieldInfo field = GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field != null && field.GetValue(this) is AssetReference assetRef)
                return assetRef.GetID();
            return 0;
        }

        /// <summary>
        /// Same lookup as GetPrefabFieldID, but for a field holding an Entity; 0 when the field is
        /// missing or null.
        /// </summary>
        internal ulong GetEntityFieldID(string fieldName)
        {
            FieldInfo field = GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field != null && field.GetValue(this) is Entity entity)
                return entity.ID;
            return 0;
        }

        /// <summary>
        /// Only fields declared exactly as Entity are set, not subclass-typed ones. A nonzero ID
        /// becomes a new plain Entity wrapper, and 0 sets the field to null.
        /// </summary>
        internal void SetEntityFieldID(string fieldName, ulong id)
        {
            FieldInfo field = GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field != null && field.FieldType == typeof(Entity))
                field.SetValue(this, id != 0 ? new Entity(id) : null);
        }

        /// <summary>
        /// Accepts any concrete AssetReference-derived field type and builds it with
        /// Activator.CreateInstance(type, id), so that type needs a constructor taking the ID.
        /// Abstract types are skipped because they cannot be instantiated. An ID of 0 sets null.
        /// </summary>
        internal void SetPrefabFieldID(string fieldName, ulong id)
        {
            FieldInfo field = GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field != null && typeof(AssetReference).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract)
                field.SetValue(this, id != 0 ? Activator.CreateInstance(field.FieldType, id) : null);
        }

        /// <summary>
        /// First half of the export: packs the field and keeps the bytes in _collectionScratch, so
        /// the native side can size its buffer before calling GetCollectionBytesInto. A field that
        /// is missing, or not an array or List&lt;T&gt;, packs to an empty buffer and yields 0.
        /// </summary>
        internal int GetCollectionByteLength(string fieldName)
        {
            _collectionScratch = PackCollection(fieldName);
            return _collectionScratch?.Length ?? 0;
        }

        /// <summary>
        /// Copies whatever the last GetCollectionByteLength call packed, whatever field name is
        /// passed here. The copy is clipped to the smaller of length and the cached size, so a
        /// short destination gets a prefix.
        /// </summary>
        internal void GetCollectionBytesInto(string fieldName, IntPtr dst, int length)
        {
            if (_collectionScratch == null || dst == IntPtr.Zero || length <= 0)
                return;
            int n = Math.Min(length, _collectionScratch.Length);
            Marshal.Copy(_collectionScratch, 0, dst, n);
        }

        /// <summary>
        /// The long is turned into the field's own enum type with Enum.ToObject; a missing or
        /// non-enum field is left alone.
        /// </summary>
        internal void SetEnumField(string fieldName, long value)
        {
            FieldInfo field = GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field == null || !field.FieldType.IsEnum)
                return;
            field.SetValue(this, Enum.ToObject(field.FieldType, value));
        }

        /// <summary>
        /// Copies length bytes out of native memory into a managed array before decoding. A null
        /// pointer or a negative length does nothing.
        /// </summary>
        internal void SetCollectionBytes(string fieldName, IntPtr data, int length)
        {
            if (data == IntPtr.Zero || length < 0)
                return;
            byte[] payload = new byte[length];
            if (length > 0)
                Marshal.Copy(data, payload, 0, length);
            UnpackCollection(fieldName, payload);
        }

        /// <summary>
        /// Layout, little-endian as BinaryWriter writes it: an Int32 element count, then each
        /// element as WriteCollectionElement writes it. A null list writes only the count 0.
        /// Example: List&lt;int&gt; {5, 7} packs to 12 bytes, 02 00 00 00 05 00 00 00 07 00 00 00.
        /// </summary>
        private byte[] PackCollection(string fieldName)
        {
            FieldInfo field = GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field == null)
                return Array.Empty<byte>();
            Type elem = CollectionElementType(field.FieldType);
            if (elem == null)
                return Array.Empty<byte>();
            IList list = field.GetValue(this) as IList;
            int count = list != null ? list.Count : 0;
            using MemoryStream ms = new MemoryStream();
            using (BinaryWriter w = new BinaryWriter(ms))
            {
                w.Write(count);
                for (int i = 0; i < count; i++)
                    WriteCollectionElement(w, elem, list[i]);
                w.Flush();
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Reverses PackCollection. It reads the count, fills a new array of the element type, then
        /// stores that array directly in an array field, or wraps it in a new List&lt;T&gt; for a
        /// list field. The field always gets a fresh collection rather than the old one updated in
        /// place.
        /// </summary>
        private void UnpackCollection(string fieldName, byte[] data)
        {
            FieldInfo field = GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field == null || data == null)
                return;
            Type elem = CollectionElementType(field.FieldType);
            if (elem == null)
                return;
            using (MemoryStream ms = new MemoryStream(data))
            using (BinaryReader r = new BinaryReader(ms))
            {
                int count = r.ReadInt32();
                Array array = Array.CreateInstance(elem, count);
                for (int i = 0; i < count; i++)
                    array.SetValue(ReadCollectionElement(r, elem), i);
                if (field.FieldType.IsArray)
                    field.SetValue(this, array);
                else
                {
                    Type listType = typeof(List<>).MakeGenericType(elem);
                    field.SetValue(this, Activator.CreateInstance(listType, array));
                }
            }
        }

        /// <summary>
        /// Only T[] and exactly List&lt;T&gt; count as collections. Any other type, including other
        /// IList implementations, gives null, and both pack and unpack then skip the field.
        /// </summary>
        private static Type CollectionElementType(Type fieldType)
        {
            if (fieldType.IsArray)
                return fieldType.GetElementType();
            if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>))
                return fieldType.GetGenericArguments()[0];
            return null;
        }

        /// <summary>
        /// Entity and AssetReference IDs are written as 8-byte longs, with 0 for null. Strings go
        /// as an Int32 UTF-8 byte count followed by the bytes, with null written as empty. Chars go
        /// as 2-byte UTF-16 units and enums as Int32. Any type not matched by an earlier branch
        /// falls through to the raw struct copy at the end.
        /// </summary>
        private static void WriteCollectionElement(BinaryWriter w, Type elem, object value)
        {
            if (elem == typeof(string))
            {
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes((string)value ?? "");
                w.Write(bytes.Length);
                w.Write(bytes);
            }
            else if (elem == typeof(Entity))
                w.Write(value is Entity e ? (long)e.ID : 0L);
            else if (typeof(AssetReference).IsAssignableFrom(elem))
                w.Write(value is AssetReference a ? (long)a.GetID() : 0L);
            else if (elem == typeof(float))
                w.Write((float)value);
            else if (elem == typeof(double))
                w.Write((double)value);
            else if (elem == typeof(bool))
                w.Write((bool)value);
            else if (elem == typeof(char))
                w.Write((ushort)(char)value);
            else if (elem == typeof(short))
                w.Write((short)value);
            else if (elem == typeof(int))
                w.Write((int)value);
            else if (elem == typeof(long))
                w.Write((long)value);
            else if (elem == typeof(byte))
                w.Write((byte)value);
            else if (elem == typeof(ushort))
                w.Write((ushort)value);
            else if (elem == typeof(uint))
                w.Write((uint)value);
            else if (elem == typeof(ulong))
                w.Write((ulong)value);
            else if (elem.IsEnum)
                w.Write(Convert.ToInt32(value ?? 0));
            else
            {
                // Fallback for other value types: Marshal.SizeOf gives the unmanaged size, the
                // struct is marshalled into a pinned byte buffer, and those bytes are written as
                // they are. A null value is replaced by a default instance, so the slot still
                // takes size bytes.
                int size = Marshal.SizeOf(elem);
                byte[] bytes = new byte[size];
                var pinned = GCHandle.Alloc(bytes, GCHandleType.Pinned);
                Marshal.StructureToPtr(value ?? Activator.CreateInstance(elem), pinned.AddrOfPinnedObject(), false);
                pinned.Free();
                w.Write(bytes);
            }
        }

        /// <summary>
        /// A stored 0 comes back as null, for an Entity as for an asset.
        /// </summary>
        private static object ReadCollectionElement(BinaryReader r, Type elem)
        {
            // Reads each element with the same order and width that WriteCollectionElement used.
            // An ID written as a long is read back as a ulong, which is the same 8 bytes.
            if (elem == typeof(string))
            {
                int n = r.ReadInt32();
                return System.Text.Encoding.UTF8.GetString(r.ReadBytes(n));
            }
            if (elem == typeof(Entity))
            {
                ulong id = r.ReadUInt64();
                return id != 0 ? new Entity(id) : null;
            }
            if (typeof(AssetReference).IsAssignableFrom(elem))
            {
                ulong handle = r.ReadUInt64();
                return handle != 0 ? Activator.CreateInstance(elem, handle) : null;
            }
            if (elem == typeof(float))
                return r.ReadSingle();
            if (elem == typeof(double))
                return r.ReadDouble();
            if (elem == typeof(bool))
                return r.ReadBoolean();
            if (elem == typeof(char))
                return (char)r.ReadUInt16();
            if (elem == typeof(short))
                return r.ReadInt16();
            if (elem == typeof(int))
                return r.ReadInt32();
            if (elem == typeof(long))
                return r.ReadInt64();
            if (elem == typeof(byte))
                return r.ReadByte();
            if (elem == typeof(ushort))
                return r.ReadUInt16();
            if (elem == typeof(uint))
                return r.ReadUInt32();
            if (elem == typeof(ulong))
                return r.ReadUInt64();
            // Enums are rebuilt through Enum.ToObject from the Int32 that WriteCollectionElement
            // stored.
            if (elem.IsEnum)
                return Enum.ToObject(elem, r.ReadInt32());
            {
                // Raw struct case: reads exactly Marshal.SizeOf(elem) bytes and marshals them back
                // into a boxed struct through a pinned buffer.
                int size = Marshal.SizeOf(elem);
                byte[] bytes = r.ReadBytes(size);
                var pinned = GCHandle.Alloc(bytes, GCHandleType.Pinned);
                object o = Marshal.PtrToStructure(pinned.AddrOfPinnedObject(), elem);
                pinned.Free();
                return o;
            }
        }

        // Kept between GetCollectionByteLength and GetCollectionBytesInto so the
        // native side copies exactly the bytes it sized.
        private byte[] _collectionScratch;

        /// <summary>
        /// Each access goes through GetComponent, which asks the engine and builds a new
        /// TransformComponent wrapper every time; Scale does the same.
        /// </summary>
        public Vector3 Translation
        {
            get => GetComponent<TransformComponent>().Translation;
            set => GetComponent<TransformComponent>().Translation = value;
        }

        public Vector3 Scale
        {
            get => GetComponent<TransformComponent>().Scale;
            set => GetComponent<TransformComponent>().Scale = value;
        }

        public string Tag
        {
            get => InternalCalls.Entity_GetTag(_ID);
            set => InternalCalls.Entity_SetTag(_ID, value);
        }

        public string Name
        {
            get => InternalCalls.Entity_GetName(_ID);
            set => InternalCalls.Entity_SetName(_ID, value);
        }

        /// <summary>
        /// Setting null sends ID 0 to the engine, and a 0 coming back from the engine is returned
        /// as null.
        /// </summary>
        public Entity Parent
        {
            get
            {
                ulong handle = InternalCalls.Entity_GetParent(_ID);
                return handle != 0 ? new Entity(handle) : null;
            }
            set => InternalCalls.Entity_SetParent(_ID, value != null ? value._ID : 0);
        }

        public int ChildCount => InternalCalls.Entity_ChildCount(_ID);

        /// <summary>
        /// An index outside 0 to ChildCount - 1 returns null before any child lookup. ChildCount
        /// itself is asked of the engine on each call.
        /// </summary>
        public Entity GetChild(int index)
        {
            if (index < 0 || index >= ChildCount)
                return null;
            ulong handle = InternalCalls.Entity_GetChild(_ID, index);
            return handle != 0 ? new Entity(handle) : null;
        }

        /// <summary>
        /// The engine is asked by the type's full name as Type.ToString gives it. An object that is
        /// not a T comes back as null through the as-cast.
        /// </summary>
        public T SpawnAs<T>() where T : Entity, new()
        {
            object s = InternalCalls.Entity_SpawnAs(typeof(T).ToString());
            if (s == null)
                return null;

            return s as T;
        }

        /// <summary>
        /// Returns null if the engine hands back handle 0.
        /// </summary>
        public static Entity Create(string name = "Entity")
        {
            ulong handle = InternalCalls.Entity_Create(name);
            return handle != 0 ? new Entity(handle) : null;
        }

        /// <summary>
        /// Two-phase query: the first call returns how many matches the engine found, and
        /// Entity_GetFoundEntity(i) then reads them by index, so those reads must follow it. Zero
        /// handles, and entities whose As&lt;T&gt; gives null, are skipped, so the result can be
        /// shorter than count.
        /// </summary>
        public static T[] FindEntitiesWithScript<T>() where T : Entity, new()
        {
            int count = InternalCalls.Entity_FindEntitiesWithScript(typeof(T).ToString());
            if (count <= 0)
                return Array.Empty<T>();

            List<T> results = new List<T>(count);
            for (int i = 0; i < count; i++)
            {
                ulong handle = InternalCalls.Entity_GetFoundEntity(i);
                if (handle == 0)
                    continue;

                T script = new Entity(handle).As<T>();
                if (script != null)
                    results.Add(script);
            }
            return results.ToArray();
        }

        /// <summary>
        /// Runs the full search and takes the first match, or null if there are none.
        /// </summary>
        public static T FindEntityWithScript<T>() where T : Entity, new()
        {
            T[] all = FindEntitiesWithScript<T>();
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// Asks the engine for the script instance of type T attached to this ID, by full type
        /// name. Returns null when there is none or when it is of another type.
        /// </summary>
        public T As<T>() where T : Entity, new()
        {
            object instance =
                InternalCalls.Entity_GetScriptInstance(ID, typeof(T)
                    .ToString());

            if (instance == null)
            {
                return null;
            }

            return instance as T;
        }

        /// <summary>
        /// Lifecycle hooks that script subclasses override; the base versions do nothing.
        /// </summary>
        public virtual void OnCreate()
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnFixedUpdate()
        {
        }

        public virtual void OnEnable() { }
        public virtual void OnDisable() { }
        public virtual void OnDestroy() { }

        /// <summary>
        /// Collision and trigger hooks receive the other entity as a parameter; all of them do
        /// nothing by default.
        /// </summary>
        public virtual void OnCollision2DEnter(Entity other) { }
        public virtual void OnCollision2DExit(Entity other) { }
        public virtual void OnTrigger2DEnter(Entity other) { }
        public virtual void OnTrigger2DExit(Entity other) { }
        public virtual void OnCollisionEnter(Entity other) { }
        public virtual void OnCollisionExit(Entity other) { }
        public virtual void OnTriggerEnter(Entity other) { }
        public virtual void OnTriggerExit(Entity other) { }

        // ---------- Coroutines ----------
        private List<CoroutineState> _coroutines;

        /// <summary>
        /// A null routine returns null and starts nothing. The list is created on first use. The
        /// new routine is not stepped here, only by a later __TickCoroutines.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
                return null;
            _coroutines ??= new List<CoroutineState>();
            CoroutineState state = new CoroutineState(routine);
            _coroutines.Add(state);
            return state.Handle;
        }

        /// <summary>
        /// Only marks the routine finished; it stays in the list until the next tick removes it. A
        /// null handle, or one without state, is ignored.
        /// </summary>
        public void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine != null && coroutine.State != null)
                coroutine.State.Finished = true;
        }

        /// <summary>
        /// Marks each routine finished too, so one still to step in the running tick, or one that
        /// another routine waits on, counts as stopped.
        /// </summary>
        public void StopAllCoroutines()
        {
            _coroutines?.ForEach(c => c.Finished = true);
            _coroutines?.Clear();
        }

        /// <summary>
        /// Teardown: stops this entity's coroutines, then asks MessageBus to clear what it holds
        /// under this ID as owner.
        /// </summary>
        private void __OnDestroy()
        {
            StopAllCoroutines();
            MessageBus.ClearOwner(_ID);
        }

        /// <summary>
        /// Steps over a snapshot copy, so routines can start or stop coroutines while running
        /// without breaking the loop. Ones started during the loop join the list but wait for the
        /// next tick, and ones stopped during it are skipped when reached. A routine whose Step
        /// returns false is marked finished, and all finished ones are removed at the end.
        /// </summary>
        private void __TickCoroutines()
        {
            if (_coroutines == null || _coroutines.Count == 0)
                return;
            float dt = Time.DeltaTime;
            CoroutineState[] snapshot = _coroutines.ToArray();
            foreach (CoroutineState c in snapshot)
            {
                if (c.Finished)
                    continue;
                if (!c.Step(dt))
                    c.Finished = true;
            }
            _coroutines.RemoveAll(s => s.Finished);
        }

        /// <summary>
        /// Adds the component in the engine first, then returns a new wrapper bound to this entity.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            InternalCalls.Entity_AddComponent(ID, typeof(T));
            T component = new T
            {
                Entity = this
            };

            return component;
        }

        public bool HasComponent<T>() where T : Component, new()
        {
            return InternalCalls.Entity_HasComponent(ID, typeof(T));
        }

        /// <summary>
        /// Returns null if the engine reports no such component. Otherwise it builds a new wrapper
        /// on each call, so two calls give distinct objects for the same component.
        /// </summary>
        public T GetComponent<T>() where T : Component, new()
        {
            if (!HasComponent<T>())
                return null;

            T component = new T
            {
                Entity = this
            };
            return component;
        }

        /// <summary>
        /// Looks the name up through the engine, independent of this entity's ID; an ID of 0 means
        /// not found and gives null.
        /// </summary>
        public Entity FindEntityByName(string name)
        {
            ulong entityID = InternalCalls.Entity_FindEntityByName(name);

            if (entityID == 0)
                return null;

            return new Entity(entityID);
        }


        /// <summary>
        /// Equality is by ID, not by reference: two wrappers for the same entity are equal, and
        /// null equals only null. ReferenceEquals keeps these checks from recursing into the
        /// operator.
        /// </summary>
        public static bool operator ==(Entity a, Entity b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;

            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;

            return a.ID == b.ID;
        }

        public static bool operator !=(Entity a, Entity b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return false;

            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return true;

            return a.ID != b.ID;
        }

        /// <summary>
        /// True only for a non-null wrapper with a nonzero ID. It does not ask the engine whether
        /// the entity still exists; Exists does that.
        /// </summary>
        public static implicit operator bool(Entity a)
        {
            return !ReferenceEquals(a, null) && a.ID != 0;
        }

        /// <summary>
        /// Agrees with operator == for non-null values by comparing IDs only.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is Entity entity)
                return _ID == entity._ID;
            return false;
        }

        /// <summary>
        /// The hash depends only on _ID, so entities that are equal by Equals hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return -584414997 + _ID.GetHashCode();
        }

        public bool ActiveSelf => InternalCalls.Entity_GetActiveSelf(_ID);

        public bool ActiveInHierarchy => InternalCalls.Entity_GetActiveInHierarchy(_ID);

        public void SetActive(bool active) => InternalCalls.Entity_SetActive(_ID, active);

        /// <summary>
        /// The third argument tells which payload slot carries the value: 0 for none, 1 for the int
        /// slot, 2 for the float slot, 3 for the string, and 4 for a bool sent as 1 or 0 in the int
        /// slot.
        /// </summary>
        public void SendMessage(string method) => InternalCalls.Entity_SendMessage(_ID, method, 0, 0, 0f, null);
        public void SendMessage(string method, int value) => InternalCalls.Entity_SendMessage(_ID, method, 1, value, 0f, null);
        public void SendMessage(string method, float value) => InternalCalls.Entity_SendMessage(_ID, method, 2, 0, value, null);
        public void SendMessage(string method, string value) => InternalCalls.Entity_SendMessage(_ID, method, 3, 0, 0f, value);
        public void SendMessage(string method, bool value) => InternalCalls.Entity_SendMessage(_ID, method, 4, value ? 1 : 0, 0f, null);

        /// <summary>
        /// A null entity is ignored. ReferenceEquals keeps the overloaded == out of this check.
        /// </summary>
        public static void DontDestroyOnLoad(Entity entity)
        {
            if (!ReferenceEquals(entity, null))
                InternalCalls.Entity_SetDontDestroyOnLoad(entity._ID, true);
        }

        /// <summary>
        /// An ID of 0 short-circuits to false without a native call.
        /// </summary>
        public bool Exists => _ID != 0 && InternalCalls.Entity_Exists(_ID);

        public int Layer
        {
            get => InternalCalls.Entity_GetLayer(_ID);
            set => InternalCalls.Entity_SetLayer(_ID, value);
        }

        /// <summary>
        /// Reads and writes TransformComponent.WorldTranslation through a fresh wrapper each time,
        /// as Translation does; Forward and LookAt go the same way.
        /// </summary>
        public Vector3 WorldTranslation
        {
            get => GetComponent<TransformComponent>().WorldTranslation;
            set => GetComponent<TransformComponent>().WorldTranslation = value;
        }

        public Vector3 Forward => GetComponent<TransformComponent>().Forward;

        public void LookAt(Vector3 worldTarget) => GetComponent<TransformComponent>().LookAt(worldTarget);
    }
}
