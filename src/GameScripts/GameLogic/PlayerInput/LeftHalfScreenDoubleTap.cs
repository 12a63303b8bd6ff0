/*
 * Narrows DoubleTap to taps whose began touch lies in the left half of the screen. Its flag is
 * cleared in LateUpdate along with the base's.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts.GameScripts.GameLogic.PlayerInput
{
    [AddComponentMenu("GameLogic/PlayerInput/LeftHalfScreenDoubleTap")]
    public class LeftHalfScreenDoubleTap : DoubleTap
    {
        private bool _tappedOnLeftHalfScreen;

        public override void OnBeginTouchCaptured(Touch touch)
        {
            base.OnBeginTouchCaptured(touch);
            // The half is checked on every began touch, not only on the second tap of the pair.
            if (touch.position.x < Screen.width/2f)
            {
                _tappedOnLeftHalfScreen = true;
            }
        }

        public override bool Detect()
        {
            return _tappedOnLeftHalfScreen && base.Detect();
        }

        protected override void LateUpdate()
        {
            base.LateUpdate();
            _tappedOnLeftHalfScreen = false;
        }
    }
}
