/*
 * Tracks touches held on the screen outside a set of blocking boxes. Each finger whose touch
 * begins outside every box is recorded with its start time and removed when that touch ends.
 * HeldTime reports how long the newest of these presses has been held. Stationary or moving
 * touches outside the boxes set a per-frame flag, which Detect combines with the base check and
 * LateUpdate clears.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;

namespace Assets.Scripts.GameScripts.GameLogic.PlayerInput
{
    [AddComponentMenu("GameLogic/PlayerInput/HoldPress")]
    public class HoldPress : TouchInput
    {
        /// <summary>
        /// Box bounds are compared with the touch position divided by the screen size, so they are
        /// fractions from 0 to 1. A null or empty list blocks nothing.
        /// </summary>
        public List<InputBlockBox> InputBlockBoxes;

        /// <summary>
        /// Maps each finger id to the Time.time its press began. The dictionary is created in
        /// Initialize, so touches must not arrive before that call.
        /// </summary>
        protected Dictionary<int, float> TrackedHoldingPresses;
        private bool _holdingPress;

        /// <summary>
        /// Gets the amount of time (s) elapsed between the most recently started holding press and the current timestamp 
        /// </summary>
        public float HeldTime
        {
            get
            {
                // Max picks the newest start time: presses begun at 2.0 and 5.0, with Time.time at
                // 6.0, give 1.0.
                return TrackedHoldingPresses.Count == 0 ? 0 : Time.time - TrackedHoldingPresses.Values.Max();
            }
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Recreating the dictionary forgets any presses still tracked from an earlier run.
            TrackedHoldingPresses = new Dictionary<int, float>();
        }

        public override void OnBeginTouchCaptured(Touch touch)
        {
            base.OnBeginTouchCaptured(touch);
            // A finger that is already tracked keeps its original start time.
            if (!TrackedHoldingPresses.ContainsKey(touch.fingerId))
            {
                // A touch on a box edge counts as inside, because only strictly smaller or larger
                // fractions pass. For example, x 540 on a 1080-wide screen gives a fraction of
                // 0.5.
                var canBegin = InputBlockBoxes == null ||
                               InputBlockBoxes.All(
                                   box =>
                                       touch.position.x/Screen.width < box.XMin ||
                                       touch.position.x/Screen.width > box.XMax ||
                                       touch.position.y/Screen.height < box.YMin ||
                                       touch.position.y/Screen.height > box.YMax);
                if (canBegin)
                {
                    TrackedHoldingPresses.Add(touch.fingerId, Time.time);
                }
            }
        }

        public override void OnEndTouchCaptured(Touch touch)
        {
            base.OnEndTouchCaptured(touch);
            if (TrackedHoldingPresses.ContainsKey(touch.fingerId))
            {
                TrackedHoldingPresses.Remove(touch.fingerId);
            }
        }

        public override void OnStationaryTouchCaptured(Touch touch)
        {
            base.OnStationaryTouchCaptured(touch);
            var isOutsideBlockBoxes = InputBlockBoxes == null || InputBlockBoxes.All(box => touch.position.x/Screen.width < box.XMin ||
                                                    touch.position.x/Screen.width > box.XMax ||
                                                    touch.position.y/Screen.height < box.YMin ||
                                                    touch.position.y/Screen.height > box.YMax);
            if (isOutsideBlockBoxes)
            {
                // The flag does not depend on the touch being tracked, so a hold that began inside
                // a box still sets it once the touch is stationary outside.
                _holdingPress = true;
            }
        }

        public override void OnMoveTouchCaptured(Touch touch)
        {
            base.OnMoveTouchCaptured(touch);
            var isOutsideBlockBoxes = InputBlockBoxes == null || InputBlockBoxes.All(box => touch.position.x / Screen.width < box.XMin ||
                                                    touch.position.x / Screen.width > box.XMax ||
                                                    touch.position.y / Screen.height < box.YMin ||
                                                    touch.position.y / Screen.height > box.YMax);
            if (isOutsideBlockBoxes)
            {
                _holdingPress = true;
            }
        }

        /// <summary>
        /// Detects if the hold press input has been specified
        /// </summary>
        /// <returns>true if the specified input has been detected, otherwise false</returns>
        public override bool Detect()
        {
            return _holdingPress && base.Detect();
        }

        protected virtual void LateUpdate()
        {
            // The flag is cleared every frame, so a touch report must set it again before the next
            // LateUpdate for Detect to stay true.
            _holdingPress = false;
        }
    }
}
