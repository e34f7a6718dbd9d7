namespace MercuryEngine
{
    /// <summary>
    /// An asset reference whose Id is passed to the engine for cloning.
    /// </summary>
    public class Prefab : AssetReference
    {
        public Prefab() { }
        public Prefab(ulong id) : base(id) { }

        /// <summary>
        /// Clone this prefab into the active scene. Returns the new Entity, or null if
        /// the prefab asset is missing/unloadable.
        /// </summary>
        public Entity Instantiate()
        {
            // An ID of 0 from the engine means nothing was created.
            ulong cloneId = InternalCalls.Prefab_Instantiate(Id);
            if (cloneId == 0)
            {
                Debug.Warn($"Prefab {Id} could not be instantiated; the asset is missing or failed to load.");
                return null;
            }
            return new Entity(cloneId);
        }
    }
}
