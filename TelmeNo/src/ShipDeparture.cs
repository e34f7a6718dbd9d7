/*
 * Plays the ending. The first player contact freezes and hides the player and starts the climb.
 * OnUpdate then runs two phases, gated by _launched and _leaving: an accelerating rise until the
 * ship is high enough, then a delayAfterExit countdown before changing to menuScene.
 */
using MercuryEngine;

namespace TelmeNo;

/// <summary>
///     The last cutscene: when the player reaches the ship it takes off, and once it is far enough up the screen
///     the player is whisked back to the menu.
/// </summary>
public class ShipDeparture : Entity
{
    public float liftOffSpeed = 0.6f;
    public float acceleration = 3.5f;
    public float delayAfterExit = 2f;
    public string menuScene = "Menu";

    private bool _launched;
    private bool _leaving;
    private float _speed;
    private float _startY;
    private float _afterExit;
    private CameraComponent _camera;

    public override void OnStart()
    {
        var cameraEntity = FindEntityByName("Main Camera");
        _camera = cameraEntity?.GetComponent<CameraComponent>();
    }

    public override void OnTrigger2DEnter(Entity other)
    {
        if (_launched || other == null || other.Tag != "Player") return;

        _launched = true;
        _speed = liftOffSpeed;
        // The height for IsOffScreen is measured from this launch point, not from the scene
        // origin.
        _startY = WorldTranslation.Y;

        var player = PlayerController.Instance;
        if (player != null)
        {
            player.SetFrozen(true);
            player.HideSprite();
        }
    }

    public override void OnUpdate()
    {
        if (!_launched) return;

        if (_leaving)
        {
            _afterExit -= Time.DeltaTime;
            if (_afterExit <= 0f)
            {
                _leaving = false;
                // Clearing _launched makes OnUpdate return early, so the scene change is requested
                // only once.
                _launched = false;
                LevelController.Instance?.ChangeToScene(menuScene, Vector2.Zero);
            }

            return;
        }

        // Accelerate upwards.
        _speed += acceleration * Time.DeltaTime;
        // Speed grows linearly. With the defaults, after one second it is 0.6 + 3.5 = 4.1 units
        // per second.
        var p = Translation;
        p.Y += _speed * Time.DeltaTime;
        Translation = p;

        if (IsOffScreen())
        {
            _leaving = true;
            _afterExit = delayAfterExit;
        }
    }

    private bool IsOffScreen()
    {
        // Example: OrthographicSize 10 gives 5 + 3.5, so the ship must rise 8.5 units above
        // _startY. Without a camera the threshold is 12.5.
        var halfHeight = _camera != null ? _camera.OrthographicSize * 0.5f : 9f;
        return WorldTranslation.Y - _startY > halfHeight + 3.5f;
    }
}
