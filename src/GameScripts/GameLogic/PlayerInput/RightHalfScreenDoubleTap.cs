/*
 * Limits a double tap to touches that begin on the right half of the screen; the begin handler
 * sets a flag, Detect requires it along with the base check, and LateUpdate clears it every frame.
 */
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.PlayerInput
{
    [AddComponentMenu("GameLogic/PlayerInput/RightHalfScreenDoubleTap")]
    public class RightHalfScreenDoubleTap : DoubleTap
    {
        private bool _tappedOnRightHalfScreen;

        #region TouchInput Methods

        public override void OnBeginTouchCaptured(Touch touch)
        {
            base.OnBeginTouchCaptured(touch);

            // Pixel coordinates: on a 1080-wide screen, an x of 540 or more counts as right.
            if (touch.position.x >= Screen.width / 2f)
            {
                _tappedOnRightHalfScreen = true;
            }
        }

        public override bool Detect()
        {
            return _tappedOnRightHalfScreen && base.Detect();
        }

        #endregion

        #region GameLogic Methods

        protected override void LateUpdate()
        {
            base.LateUpdate();
            _tappedOnRightHalfScreen = false;
        }

        #endregion

    }
}
