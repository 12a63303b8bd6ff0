/*
 * Narrows HoldPress to holds on the left. A stationary touch counts when its world X lies left of
 * the player character, and a moving touch counts when it is on the left half of the screen in
 * pixels.
 */
using UnityEngine;
using Assets.Scripts.Managers;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts.GameScripts.GameLogic.PlayerInput
{
    [AddComponentMenu("GameLogic/PlayerInput/HoldPressLeftScreen")]
    public class HoldPressLeftScreen : HoldPress
    {
        private bool _heldLeftScreen;

        public override void OnStationaryTouchCaptured(Touch touch)
        {
            base.OnStationaryTouchCaptured(touch);

            // Requires a main camera and a player character object from GameplayLevelManager, and
            // compares only the X coordinate.
            var worldX = Camera.main.ScreenToWorldPoint(touch.position).x;

            if (worldX < GameplayLevelManager.Instance.PlayerCharacterGameObject.transform.position.x)
            {
                _heldLeftScreen = true;
            }
        }

        public override void OnMoveTouchCaptured(Touch touch)
        {
            base.OnMoveTouchCaptured(touch);
            if (touch.position.x < Screen.width/2f)
            {
                _heldLeftScreen = true;
            }
        }

        public override bool Detect()
        {
            return _heldLeftScreen && base.Detect();
        }

        protected override void LateUpdate()
        {
            base.LateUpdate();
            _heldLeftScreen = false;
        }
    }
}
