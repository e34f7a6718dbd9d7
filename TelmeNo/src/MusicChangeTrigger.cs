namespace TelmeNo;

/// <summary>
///     Changes the background music when entered.
/// </summary>
public class MusicChangeTrigger : EventTrigger
{
    public string MusicName = "";

    /// <summary>
    /// Never calls KillEvent, so the music change happens again on each scene load.
    /// </summary>
    public override void TriggerEvent()
    {
        if (MusicName != null && MusicName.Length > 0) SoundManager.PlayMusic(MusicName, fade: true, time: 1f);
        Destroy();
    }
}
