namespace MercuryEngine
{
    /// <summary>
    /// Entity is assigned internally; any member used before it is set throws on Entity.ID.
    /// </summary>
    public abstract class Component
    {
        public Entity Entity { get; internal set; }

        // Per-component runtime Enabled state. Get/Set route to the native read/write for this component type.
        public bool Enabled
        {
            // The runtime type tells native which component's Enabled flag to use, so subclasses
            // share this one implementation.
            get => InternalCalls.Component_GetEnabled(Entity.ID, GetType());
            set => InternalCalls.Component_SetEnabled(Entity.ID, GetType(), value);
        }
    }
}
