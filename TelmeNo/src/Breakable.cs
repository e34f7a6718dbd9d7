using MercuryEngine;

namespace TelmeNo;

/// <summary>
///     A block that can be broken.
/// </summary>
public class Breakable : Entity
{
    public void Break()
    {
        // The burst runs only when a ParticleBurst script is attached, and always before Destroy
        // removes the entity.
        if (As<ParticleBurst>() is { } burst) burst.Burst();
        Destroy();
    }
}
