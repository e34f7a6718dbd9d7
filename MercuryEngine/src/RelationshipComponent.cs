namespace MercuryEngine
{
    /// <summary>
    /// Marker type with no script-side members.
    /// </summary>
    public class RelationshipComponent : Component { }
}
