/*
 * Narrows HoldPress to holds on the right. A stationary touch counts when its world X is at or to
 * the right of the player character, and a moving touch counts when it is on the right half of the
 * screen.
 */
using UnityEngine;
using Assets.Scripts.Managers;

namespace Assets.Scripts.GameScripts.GameLogic.PlayerInput
{
    [AddComponentMenu("GameLogic/PlayerInput/HoldPressRightScreen")]
    public class HoldPressRightScreen : HoldPress
    {
        private bool _heldRightScreen;

        public override void OnStationaryTouchCaptured(Touch touch)
        {
            base.OnStationaryTouchCaptured(touch);

            var worldX = Camera.main.ScreenToWorldPoint(touch.position).x;

            if (worldX >= GameplayLevelManager.Instance.PlayerCharacterGameObject.transform.position.x)
            {
                _heldRightScreen = true;
            }
        }

        public override void OnMoveTouchCaptured(Touch touch)
        {
            base.OnMoveTouchCaptured(touch);
            // The boundary pixel belongs to this side: on a screen 1080 pixels wide, an x of 540
            // counts as right.
            if (touch.position.x >= Screen.width / 2f)
            {
                _heldRightScreen = true;
            }
        }

        public override bool Detect()
        {
            return _heldRightScreen && base.Detect();
        }

        protected override void LateUpdate()
        {
            base.LateUpdate();
            _heldRightScreen = false;
        }
    }
}
