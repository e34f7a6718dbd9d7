/*
 * A Component subclass with no members of its own.
 */
using System.Runtime.CompilerServices;

namespace MercuryEngine
{
    public class IrradianceVolumeComponent : Component
    {
    }
}
