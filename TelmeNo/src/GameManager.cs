using MercuryEngine;

namespace TelmeNo;

/// <summary>
///     Game manager controlling overall game state.
/// </summary>
public class GameManager : Entity
{
    public static GameManager Instance;

    /// <summary>Name of the root canvas holding the HUD.</summary>
    public string GameCanvasName = "ScreenCanvas";

    public bool activateMenuOnStart = true;

    private Entity _gameCanvas;
    private Entity _menuCanvas;
    private bool _menuUp;

    private UISliderComponent _soundSlider;
    private UISliderComponent _musicSlider;

    public override void OnCreate() => Instance = this;

    public override void OnStart()
    {
        _gameCanvas = FindEntityByName(GameCanvasName);
        _menuCanvas = FindCanvasChild();

        // The HUD and the menu are always shown opposite each other.
        _gameCanvas?.SetActive(!activateMenuOnStart);
        _menuCanvas?.SetActive(activateMenuOnStart);
        _menuUp = activateMenuOnStart;

        if (_menuUp)
        {
            LevelController.DoUpdates = false;
            // Opening on the menu resets run state and pauses level updates.
            GameState.Reset();
            SoundManager.PlayMusic("Title", fade: true, time: 1.2f);
            BindVolumeSliders();
        }
    }

    private Entity FindCanvasChild()
    {
        for (var i = 0; i < ChildCount; i++)
        {
            var child = GetChild(i);
            if (child != null && child.HasComponent<CanvasComponent>()) return child;
        }

        return null;
    }

    public void StartGame()
    {
        ShowMenu(false);

        // Only the first start clears the abilities and loads the hub; after that, leaving the
        // menu resumes the current scene with the abilities kept.
        if (!GameState.GameStarted)
        {
            GameState.HasDoubleJump = false;
            GameState.HasBombs = false;
            GameState.HasWallGrab = false;
            GameState.GameStarted = true;
            LevelController.Instance?.ChangeToScene("TutorialHub", new Vector2(-7f, -8f));
        }
    }

    public override void OnUpdate()
    {
        ReadVolumeSliders();

        if (Controls.MenuPressed && _menuCanvas != null)
        {
            ShowMenu(!_menuUp);
            return;
        }

        if (!_menuUp) return;

        // Jump also starts the game, so pressing it while the menu is open closes the menu and
        // resumes the run.
        if (Controls.JumpPressed || Input.IsKeyPressed(KeyCode.Execute)) StartGame();
        else if (Input.IsKeyPressed(KeyCode.Q)) ExitGame();
    }

    private void ShowMenu(bool up)
    {
        _menuUp = up;
        _menuCanvas?.SetActive(up);
        _gameCanvas?.SetActive(!up);

        // The menu pauses both level updates and the player.
        LevelController.DoUpdates = !up;
        PlayerController.Instance?.SetFrozen(up);

        if (up) BindVolumeSliders();
    }

    /// <summary>Look up the two sliders on the menu canvas. Called whenever the menu is opened.</summary>
    private void BindVolumeSliders()
    {
        _soundSlider = FindEntityByName("SoundSlider")?.GetComponent<UISliderComponent>();
        _musicSlider = FindEntityByName("MusicSlider")?.GetComponent<UISliderComponent>();

        if (_soundSlider != null) _soundSlider.Value = GameState.SoundVolume;
        if (_musicSlider != null) _musicSlider.Value = GameState.MusicVolume;
    }

    /// <summary>Apply whatever has been dragged around since the last frame.</summary>
    private void ReadVolumeSliders()
    {
        if (_soundSlider != null && _soundSlider.Value != GameState.SoundVolume)
            SoundManager.SetSoundVolume(_soundSlider.Value);

        if (_musicSlider != null && _musicSlider.Value != GameState.MusicVolume)
            SoundManager.SetMusicVolume(_musicSlider.Value);
    }

    /// <summary>Title-menu "Menu" button.</summary>
    public void Menu()
    {
        ShowMenu(true);
        SoundManager.PlayMusic("Title", fade: true, time: 1.2f);
    }

    /// <summary>Title-menu "Exit Game" button.</summary>
    public void ExitGame() => Application.Exit();
}
