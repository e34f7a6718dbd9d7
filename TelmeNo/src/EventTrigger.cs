using MercuryEngine;

namespace TelmeNo;

/// <summary>
///     A one-shot level event.
/// </summary>
public abstract class EventTrigger : Entity
{
    /// <summary>Name used to remember that this event has already happened.</summary>
    public string EventName = "";

    /// <summary>Tag of the entity allowed to set it off (the player, normally).</summary>
    public string TriggerTag = "Player";

    /// <summary>
    /// Set before TriggerEvent runs, so re-entering the trigger during the event cannot fire it
    /// twice.
    /// </summary>
    protected bool Fired;

    public override void OnCreate()
    {
        // An empty or null name is never remembered, so such events replay every time the scene
        // loads.
        if (EventName != null && EventName.Length > 0 && GameState.DeadEvents.Contains(EventName))
        {
            // Already happened earlier in the run - do not play it again.
            Fired = true;
            CompleteEvent();
        }
    }

    public override void OnTrigger2DEnter(Entity other)
    {
        if (Fired || other == null) return;
        // An empty TriggerTag lets any entity set the event off.
        if (TriggerTag != null && TriggerTag.Length > 0 && other.Tag != TriggerTag) return;

        Fired = true;
        TriggerEvent();
    }

    public virtual void TriggerEvent()
    {
    }

    public virtual void CompleteEvent()
    {
    }

    /// <summary>
    /// Only subclasses that call this are remembered across the run; without the call the event
    /// replays on reload.
    /// </summary>
    protected void KillEvent()
    {
        if (EventName != null && EventName.Length > 0) GameState.DeadEvents.Add(EventName);
    }
}
