/*
 * Declares a tapered-cylinder collider component type with no members of its own.
 */
namespace MercuryEngine
{
	public class TaperedCylinderCollider3DComponent : Component
	{
	}
}
