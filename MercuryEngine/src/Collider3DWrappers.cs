namespace MercuryEngine
{
    /// <summary>3D box collider.</summary>
    public class BoxCollider3DComponent : Component { }

    /// <summary>3D capsule collider.</summary>
    public class CapsuleCollider3DComponent : Component { }

    /// <summary>3D convex-hull collider, fit to the entity's mesh.</summary>
    public class ConvexHullCollider3DComponent : Component { }

    /// <summary>3D cylinder collider.</summary>
    public class CylinderCollider3DComponent : Component { }

    /// <summary>Compound multi-shape collider.</summary>
    public class CompoundCollider3DComponent : Component { }
}
