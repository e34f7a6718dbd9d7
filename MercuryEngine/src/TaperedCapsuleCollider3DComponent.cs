/*
 * Declares a tapered-capsule collider component type with no members of its own.
 */
namespace MercuryEngine
{
	public class TaperedCapsuleCollider3DComponent : Component
	{
	}
}
