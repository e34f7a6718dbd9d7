/*
 * Shows or hides three scene entities to match the GameState ability flags. The entities are found
 * by name once in OnStart, and any that are missing are skipped. The flags are re-read every
 * frame, so an ability gained mid-scene shows at once.
 */
using MercuryEngine;

namespace TelmeNo;

public class Upgrades : Entity
{
    public string bombUpgradeName = "BombUpgrade";
    public string jumpUpgradeName = "DoubleJumpUpgrade";
    public string grabUpgradeName = "WallJumpUpgrade";

    private Entity _bomb;
    private Entity _jump;
    private Entity _grab;

    public override void OnStart()
    {
        _bomb = FindEntityByName(bombUpgradeName);
        _jump = FindEntityByName(jumpUpgradeName);
        _grab = FindEntityByName(grabUpgradeName);
    }

    public override void OnUpdate()
    {
        _bomb?.SetActive(GameState.HasBombs);
        _jump?.SetActive(GameState.HasDoubleJump);
        _grab?.SetActive(GameState.HasWallGrab);
    }
}
