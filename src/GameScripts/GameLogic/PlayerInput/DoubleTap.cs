/*
 * Detects a second tap that begins near the previous one, judged together with the TimeDispatcher
 * result. The result holds only until LateUpdate clears it in the same frame.
 */
using UnityEngine;
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.Utility;
using Assets.Scripts.Managers;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts.GameScripts.GameLogic.PlayerInput
{
    [RequireComponent(typeof (TimeDispatcher))]
    [AddComponentMenu("GameLogic/PlayerInput/DoubleTap")]
    public class DoubleTap : TouchInput
    {
        public TimeDispatcher TapBufferTimeDispatcher;

        private const float MinValidTapDistance = 3f;

        private bool _doubleTapped;
        private Vector2 _prevTappedPosition;

        protected virtual void LateUpdate()
        {
            _doubleTapped = false;
        }

        /// <summary>
        /// Detect if the dobule tap input has been specified
        /// </summary>
        public override bool Detect()
        {
            return _doubleTapped && base.Detect();
        }

        public override void OnBeginTouchCaptured(Touch touch)
        {
            if (touch.phase == TouchPhase.Began)
            {
                // A began touch counts as the second tap when Dispatch returns false and the touch
                // lies within 3 pixels of the recorded tap. Otherwise it becomes the new recorded
                // tap.
                if (!TapBufferTimeDispatcher.Dispatch() &&
                    Vector2.Distance(_prevTappedPosition, touch.position) <= MinValidTapDistance)
                {
                    _doubleTapped = true;
                }
                else
                {
                    // A detected double tap does not replace the recorded position.
                    _prevTappedPosition = touch.position;
                }
            }
        }
    }
}
