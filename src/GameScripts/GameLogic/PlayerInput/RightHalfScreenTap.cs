using Assets.Scripts.Managers;

using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.PlayerInput
{
    /// <summary>
    /// The RightHalfScreenTap class. Child of Tap class.
    /// </summary>
    [AddComponentMenu("GameLogic/PlayerInput/RightHalfScreenTap")]
    public class RightHalfScreenTap : Tap
    {
        /// <summary>
        /// The tapped on right half screen flag.
        /// </summary>
        private bool _tappedOnRightHalfScreen;

        /// <summary>
        /// Called when [begin touch captured].
        /// </summary>
        /// <param name="touch">The touch.</param>
        public override void OnBeginTouchCaptured(Touch touch)
        {
            base.OnBeginTouchCaptured(touch);
            var touchPointX = Camera.main.ScreenToWorldPoint(touch.position).x;

            if (touchPointX >= GameplayLevelManager.Instance.PlayerCharacterGameObject.transform.position.x)
            {
                _tappedOnRightHalfScreen = true;
            }
        }

        /// <summary>
        /// Control logic that dictates this
        /// object will react to player input
        /// </summary>
        /// <returns>
        /// A bool to indicate whether player input
        /// satisfies this object condition
        /// </returns>
        public override bool Detect()
        {
            return _tappedOnRightHalfScreen && base.Detect();
        }

        /// <summary>
        /// The LateUpdate method.
        /// </summary>
        protected override void LateUpdate()
        {
            base.LateUpdate();
            _tappedOnRightHalfScreen = false;
        }

    }
}
