/*
 * A Component subclass with no members of its own.
 */
namespace MercuryEngine
{
    public class Joint3DComponent : Component
    {
    }
}
