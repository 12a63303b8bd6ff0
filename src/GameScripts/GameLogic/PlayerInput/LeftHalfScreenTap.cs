using Assets.Scripts.Managers;

using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.PlayerInput
{
    /// <summary>
    /// The LeftHalfScreenTap class. Child of Tap class.
    /// </summary>
    [AddComponentMenu("GameLogic/PlayerInput/LeftHalfScreenTap")]
    internal class LeftHalfScreenTap : Tap
    {
        /// <summary>
        /// The tapped on left half screen flag.
        /// </summary>
        private bool _tappedOnLeftHalfScreen;

        /// <summary>
        /// Called when [begin touch captured].
        /// </summary>
        /// <param name="touch">The touch.</param>
        public override void OnBeginTouchCaptured(Touch touch)
        {
            base.OnBeginTouchCaptured(touch);
            var touchPointX = Camera.main.ScreenToWorldPoint(touch.position).x;

            if (touchPointX < GameplayLevelManager.Instance.PlayerCharacterGameObject.transform.position.x)
            {
                _tappedOnLeftHalfScreen = true;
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
            return _tappedOnLeftHalfScreen && base.Detect();
        }

        /// <summary>
        /// The LateUpdate method.
        /// </summary>
        protected override void LateUpdate()
        {
            base.LateUpdate();
            _tappedOnLeftHalfScreen = false;
        }

    }
}
