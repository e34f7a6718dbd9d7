using MercuryEngine;

namespace TelmeNo
{
    /// <summary>
    /// The player's HP bar. Attach to the HitBar panel. The UIImage on the entity named
    /// hitBarName is shrunk by FillAmount each frame, so the bar drains as the player
    /// takes damage.
    /// </summary>
    public class HitBar : Entity
    {
        public int maxHitPoints = GameState.MaxHitPoints;
        public string hitBarName = "InnerBar";

        private UIImageComponent _fill;

        public override void OnStart()
        {
            var bar = FindEntityByName(hitBarName);
            _fill = bar?.GetComponent<UIImageComponent>();
        }

        public override void OnUpdate()
        {
            PlayerController player = PlayerController.Instance;
            // The fill stays as it was when the bar image or the player is missing.
            if (_fill == null || player == null) return;

            // With 100 max hit points, 35 hit points gives a fill of 0.35; the clamp keeps the
            // fill inside 0 to 1 even when hitPoints runs past either end.
            float fraction = (float)player.hitPoints / maxHitPoints;
            if (fraction < 0f) fraction = 0f;
            if (fraction > 1f) fraction = 1f;

            _fill.FillAmount = fraction;
        }
    }
}
