using System.Collections;

using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.Utility;

using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.UI
{
    /// <summary>
    /// The LotteryGiftBoxImage class. Child of GameLogic class.
    /// </summary>
    public class LotteryGiftBoxImage : GameLogic
    {
        /// <summary>
        /// The animator open gift bool state.
        /// </summary>
        private const string AnimatorOpenGiftBoolState = "OpenGift";

        /// <summary>
        /// The animator reveal gift bool state.
        /// </summary>
        private const string AnimatorRevealGiftBoolState = "RevealGift";

        /// <summary>
        /// The max speed of animators speed tweening.
        /// </summary>
        private const float MaxSpeed = 3.0f;

        /// <summary>
        /// The update animator speed loop time interval.
        /// </summary>
        private const float UpdateTimeInterval = 0.25f;

        /// <summary>
        /// The animator class.
        /// </summary>
        private Animator _animator;

        /// <summary>
        /// The FirstTimeInitialize method.
        /// </summary>
        protected override void FirstTimeInitialize()
        {
            _animator = GetComponent<Animator>();
        }

        /// <summary>
        /// The Initialize method.
        /// </summary>
        protected override void Initialize()
        {
        }

        /// <summary>
        /// The Deinitialize method.
        /// </summary>
        protected override void Deinitialize()
        {
        }

        /// <summary>
        /// Starts the open gift animation.
        /// </summary>
        /// <param name="revealTime">The reveal time.</param>
        [GameEvent(GameEvent.StartOpenGiftAnimation)]
        public void StartOpenGiftAnimation(float revealTime)
        {
            _animator.SetBool(AnimatorOpenGiftBoolState, true);

            StartCoroutine(this.UpdateAnimatorSpeed(revealTime));
        }

        /// <summary>
        /// Updates the animator speed.
        /// </summary>
        /// <param name="revealTime">The reveal time.</param>
        /// <returns>The IEnumerator object.</returns>
        private IEnumerator UpdateAnimatorSpeed(float revealTime)
        {
            var timer = 0.0f;

            while (timer < revealTime)
            {
                // The animator speed will increase from 1 to 1 + MaxSpeed.
                _animator.speed = 1.0f + MaxSpeed * Easing.EaseIn(timer / revealTime, EasingType.Cubic);

                timer += UpdateTimeInterval;
                yield return new WaitForSeconds(UpdateTimeInterval);
            }

            _animator.speed = 1.0f;
            _animator.SetBool(AnimatorRevealGiftBoolState, true);
        }

        /// <summary>
        /// Spawns the gift price.
        /// </summary>
        public void SpawnGiftPrice()
        {
            this.TriggerGameEvent(GameEvent.SpawnGiftPrice);
        }
    }
}
