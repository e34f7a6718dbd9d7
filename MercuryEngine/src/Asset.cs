using System;

namespace MercuryEngine
{
    /// <summary>
    /// Base for typed asset handles; an ID of 0 means no asset, so a default-constructed reference
    /// is never valid.
    /// </summary>
    public abstract class AssetReference
    {
        private UInt64 _ID;

        protected AssetReference()
        {
            _ID = 0;
        }

        protected AssetReference(UInt64 id)
        {
            _ID = id;
        }

        public UInt64 Id => _ID;

        internal UInt64 GetID() => _ID;
        
        public bool IsValid => _ID != 0;

        /// <summary>
        /// A null reference converts to 0, so passing a null asset where a UInt64 handle is
        /// expected yields the invalid handle rather than throwing.
        /// </summary>
        public static implicit operator UInt64(AssetReference asset) => asset?._ID ?? 0;
    }

    public class AudioClip : AssetReference
    {
        public AudioClip() { }
        public AudioClip(UInt64 id) : base(id) { }
    }

    public class Texture : AssetReference
    {
        public Texture() { }
        public Texture(UInt64 id) : base(id) { }
    }

    public class Material : AssetReference
    {
        public Material() { }
        public Material(UInt64 id) : base(id) { }
    }

    public class MeshAsset : AssetReference
    {
        public MeshAsset() { }
        public MeshAsset(UInt64 id) : base(id) { }

        /// <summary>
        /// Instantiates the model into the running scene, building a hierarchy from
        /// meshes and imported animations. Returns the model's root entity, or null
        /// if this asset is invalid or not yet loaded (the native load may be pending).
        /// </summary>
        public Entity Instantiate(string name = "Model")
        {
            UInt64 id = InternalCalls.MeshAsset_Instantiate(Id, name);
            // Native returns 0 when nothing was instantiated; that maps to null instead of an
            // Entity with ID 0.
            return id != 0 ? new Entity(id) : null;
        }
    }

    public class Font : AssetReference
    {
        public Font() { }
        public Font(UInt64 id) : base(id) { }
    }

    public static class Assets
    {
        /// <summary>
        /// Requests <paramref name="handle"/> be loaded asynchronously and returns
        /// an AsyncOperation to poll for progress/completion. The asset is read
        /// from disk off the main thread; its device upload (and audio decode) runs
        /// on the graphics loop thread between frames, so subsequent bindless
        /// accesses are valid once IsDone. Unlike the synchronous assets:Load, this
        /// reads the asset's disk bytes regardless of whether it has been bound
        /// before.
        /// </summary>
        public static AsyncOperation LoadAsync(UInt64 handle)
        {
            InternalCalls.AsyncAssetLoader_Request(handle);
            // The operation tracks exactly this handle, so Progress is 0 or 1 and IsDone follows
            // only this asset.
            return new AsyncOperation(new UInt64[] { handle });
        }

        /// <summary>
        /// Synchronously ensures <paramref name="handle"/> is loaded - the same as
        /// binding it to an entity. Loads that need a graphics/renderer context
        /// return false while it is unavailable (e.g. just after scene load) and
        /// can be retried once it is ready.
        /// </summary>
        public static bool Load(UInt64 handle)              => InternalCalls.AssetManager_Load(handle);

        /// <summary>
        /// Reports the current cache state only; it never starts a load.
        /// </summary>
        public static bool IsLoaded(UInt64 handle)          => InternalCalls.AssetManager_IsLoaded(handle);

        /// <summary>Drops a single asset's cache entry. Returns false if it wasn't found.</summary>
        public static bool Unload(UInt64 handle)            => InternalCalls.AssetManager_UnloadAsset(handle);

        /// <summary>
        /// Drops every asset whose cache entry holds the last reference (sole owner).
        /// Conservative: an entry still referenced elsewhere is kept. Returns the count removed.
        /// </summary>
        public static uint UnloadUnused()                    => InternalCalls.AssetManager_UnloadUnreferenced();

        /// <summary>Reads a text file relative to the asset root (for data such as localization csv).</summary>
        public static string ReadTextFile(string assetRelativePath) => InternalCalls.Assets_ReadTextFile(assetRelativePath);

        /// <summary>
        /// Read from native on every access, so the value can change between reads.
        /// </summary>
        public static uint LoadedCount => InternalCalls.AssetManager_LoadedCount();
    }

    /// <summary>
    /// Enumerator-shaped handle to an in-flight asynchronous load so callers can
    /// both `yield`/`while` poll it and await a completion callback.
    /// </summary>
    public sealed class AsyncOperation : System.Collections.IEnumerator
    {
        private readonly UInt64[] _handles;
        private bool _completed;
        private Action<AsyncOperation> _onCompleted;

        internal AsyncOperation(UInt64[] handles)
        {
            // A null array becomes empty, which switches Progress and IsDone to the loader's
            // global queue rather than specific handles.
            _handles = handles ?? Array.Empty<UInt64>();
        }

        /// <summary>0..1 fraction of the tracked assets now bound/available.</summary>
        public float Progress
        {
            get
            {
                // With no handles, the loader's overall progress is reported instead of a
                // per-handle fraction.
                if (_handles.Length == 0)
                    return InternalCalls.AsyncAssetLoader_Progress();

                int ready = 0;
                foreach (UInt64 handle in _handles)
                    if (handle == 0 || InternalCalls.AssetManager_IsLoaded(handle))
                        ready++;
                return (float)ready / _handles.Length;
            }
        }

        public bool IsDone
        {
            get
            {
                bool done;
                if (_handles.Length == 0)
                {
                    // With no handles, done means the whole async queue is empty, including loads
                    // requested by other callers.
                    done = InternalCalls.AsyncAssetLoader_Pending() == 0;
                }
                else
                {
                    done = true;
                    foreach (UInt64 handle in _handles)
                    {
                        // Zero handles are skipped so an invalid entry cannot keep the operation
                        // pending forever.
                        if (handle == 0) continue;
                        if (!InternalCalls.AssetManager_IsLoaded(handle)) { done = false; break; }
                    }
                }

                // Completion is only detected when IsDone is read; the callback fires on the first
                // read that sees done, and only once.
                if (done && !_completed)
                {
                    _completed = true;
                    _onCompleted?.Invoke(this);
                }
                return done;
            }
        }

        /// <summary>
        /// Fires once when the load completes.
        /// If the load has already finished, the handler runs immediately.
        /// </summary>
        public event Action<AsyncOperation> completed
        {
            add
            {
                // Reading IsDone here can itself fire the stored handlers first, then this one
                // runs directly; a late subscriber is never stored.
                if (IsDone) value?.Invoke(this);
                else _onCompleted += value;
            }
            remove { _onCompleted -= value; }
        }

        // IEnumerator: lets callers write `while (!op.IsDone) ...`/`yield`-style
        // polling, or drive it from a coroutine.
        object System.Collections.IEnumerator.Current => null;
        /// <summary>
        /// Returns true while still loading, so a coroutine driving it as a nested enumerator
        /// resumes once every tracked asset is loaded.
        /// </summary>
        bool System.Collections.IEnumerator.MoveNext() => !IsDone;
        void System.Collections.IEnumerator.Reset() { }
    }

    /// <summary>
    /// Minimal bundle API: a bundle is a set of asset handles that callers
    /// preload/unload as a group.
    /// </summary>
    public static class Bundles
    {
        /// <summary>Starts loading every asset in <paramref name="handles"/> in parallel (same worker as Assets:LoadAsync).</summary>
        public static AsyncOperation LoadAsync(UInt64[] handles)
        {
            // Each handle is requested separately; a null array requests nothing and the returned
            // operation watches the global queue.
            if (handles != null)
                foreach (UInt64 handle in handles)
                    InternalCalls.AsyncAssetLoader_Request(handle);
            return new AsyncOperation(handles);
        }

        /// <summary>Unloads every asset in <paramref name="handles"/>; returns how many were actually cached and removed.</summary>
        public static int Unload(UInt64[] handles)
        {
            // Counts only assets that were actually cached; handles that were absent or duplicated
            // add nothing.
            int removed = 0;
            if (handles != null)
                foreach (UInt64 handle in handles)
                    if (InternalCalls.AssetManager_UnloadAsset(handle))
                        removed++;
            return removed;
        }
    }
}
