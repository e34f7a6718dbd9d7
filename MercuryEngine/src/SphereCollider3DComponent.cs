/*
 * Marker component for a 3D sphere collider; it declares no members.
 */
namespace MercuryEngine
{
    public class SphereCollider3DComponent : Component { }
}
