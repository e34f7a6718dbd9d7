namespace TelmeNo;

/// <summary>
///     Shows a message (displayed via ShowDialog.cs) when the player triggers the event.
/// </summary>
public class DialogTrigger : EventTrigger
{
    public string message = "";
    public float displayTime = 5f;

    public override void TriggerEvent()
    {
        ShowDialog.ShowMessage(message, displayTime);
        // Shown once per run: on reload CompleteEvent removes it without showing the message.
        KillEvent();
        Destroy();
    }

    public override void CompleteEvent() => Destroy();
}
