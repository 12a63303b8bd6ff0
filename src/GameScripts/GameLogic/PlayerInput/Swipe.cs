using Assets.Scripts.Managers;

using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.PlayerInput
{
    using System.Collections.Generic;

    /// <summary>
    /// The Swipe class. Child of TouchInput class.
    /// </summary>
    [AddComponentMenu("GameLogic/PlayerInput/Swipe")]
    public class Swipe : TouchInput
    {
        /// <summary>
        /// The last swipe direction.
        /// </summary>
        private Vector2 _lastSwipeDirection;

        /// <summary>
        /// The swiped flag.
        /// </summary>
        private bool _swiped;

        /// <summary>
        /// The valid min end velocity screen width percentage.
        /// How fast the user swiped the screen
        /// </summary>
        [SerializeField]
        protected float ValidMinEndVelocityScreenWidthPercentage = 0.8f;

        /// <summary>
        /// The valid min end velocity screen height percentage.
        /// How fast the user swiped the screen
        /// </summary>
        [SerializeField]
        protected float ValidMinEndVelocityScreenHeightPercentage = 0.8f;

        /// <summary>
        /// The valid min end time.
        /// How long the user swiped the screen
        /// </summary>
        [SerializeField]
        protected float ValidMinEndTime = 0.5f;

        /// <summary>
        /// The valid min moved velocity screen width percentage.
        /// How fast the user swiped the screen
        /// </summary>
        [SerializeField]
        protected float ValidMinMovedVelocityScreenWidthPercentage = 0.8f;

        /// <summary>
        /// The valid min moved velocity screen height percentage.
        /// How fast the user swiped the screen
        /// </summary>
        [SerializeField]
        protected float ValidMinMovedVelocityScreenHeightPercentage = 0.8f;

        /// <summary>
        /// Gets the last swipe direction.
        /// </summary>
        /// <value>
        /// The last swipe direction.
        /// </value>
        public Vector2 LastSwipeDirection
        {
            get
            {
                return _lastSwipeDirection;
            }
        }

        /// <summary>
        /// The Initialize method.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            TrackedTouchesInfo = new Dictionary<int, SwipeTouchTrackInfo>();
        }

        /// <summary>
        /// The LateUpdate method.
        /// </summary>
        protected void LateUpdate()
        {
            _swiped = false;
        }

        /// <summary>
        /// The SwipeTouchTrackInfo struct.
        /// </summary>
        public struct SwipeTouchTrackInfo
        {
            /// <summary>
            /// Gets or sets the begin time of the touch on screen.
            /// </summary>
            public float BeginTime { get; set; }

            /// <summary>
            /// Gets or sets the swipe's begin position.
            /// </summary>
            public Vector3 BeginPos { get; set; }
        }

        /// <summary>
        /// The active swipes dictionary.
        /// </summary>
        protected Dictionary<int, SwipeTouchTrackInfo> TrackedTouchesInfo;

        /// <summary>
        /// Called when [begin touch captured].
        /// </summary>
        /// <param name="touch">The touch.</param>
        public override void OnBeginTouchCaptured(Touch touch)
        {
            base.OnBeginTouchCaptured(touch);

            TrackedTouchesInfo.Add(touch.fingerId, new SwipeTouchTrackInfo { BeginTime = Time.time, BeginPos = touch.position });
        }

        /// <summary>
        /// Called when [end touch captured].
        /// </summary>
        /// <param name="touch">The touch.</param>
        public override void OnEndTouchCaptured(Touch touch)
        {
            if (!TrackedTouchesInfo.ContainsKey(touch.fingerId))
            {
                return;
            }

            base.OnEndTouchCaptured(touch);

            var currentTouchInfo = TrackedTouchesInfo[touch.fingerId];
            TrackedTouchesInfo.Remove(touch.fingerId);

            var travelDistance = Vector3.Distance(currentTouchInfo.BeginPos, touch.position);
            var travelTime = Time.time - currentTouchInfo.BeginTime;
            var travelWidthPercentage = travelDistance / Screen.width;
            var travelHeightPercentage = travelDistance / Screen.height;
            var velocityWidth = travelWidthPercentage / travelTime;
            var velocityHeight = travelHeightPercentage / travelTime;

            if (travelTime <= ValidMinEndTime)
            {
                if (velocityWidth >= ValidMinEndVelocityScreenWidthPercentage
                    || velocityHeight >= ValidMinEndVelocityScreenHeightPercentage)
                {
                    _lastSwipeDirection = (touch.position - (Vector2)currentTouchInfo.BeginPos).normalized;
                    _swiped = true;
                }
            }
        }

        /// <summary>
        /// Called when [move touch captured].
        /// </summary>
        /// <param name="touch">The touch.</param>
        public override void OnMoveTouchCaptured(Touch touch)
        {
            if (!TrackedTouchesInfo.ContainsKey(touch.fingerId))
            {
                return;
            }

            base.OnMoveTouchCaptured(touch);

            var currentTouchInfo = TrackedTouchesInfo[touch.fingerId];

            var travelDistance = Vector2.Distance(currentTouchInfo.BeginPos, touch.position);
            var travelTime = Time.time - currentTouchInfo.BeginTime;
            var travelWidthPercentage = travelDistance / Screen.width;
            var travelHeightPercentage = travelDistance / Screen.height;
            var velocityWidth = travelWidthPercentage / travelTime;
            var velocityHeight = travelHeightPercentage / travelTime;

            if (velocityWidth >= ValidMinMovedVelocityScreenWidthPercentage
                || velocityHeight >= ValidMinMovedVelocityScreenHeightPercentage)
            {
                _lastSwipeDirection = (touch.position - (Vector2)currentTouchInfo.BeginPos).normalized;
                _swiped = true;
                TrackedTouchesInfo.Remove(touch.fingerId);
            }
        }

        /// <summary>
        /// Control logic that dictates this
        /// object will react to player input
        /// </summary>
        /// <returns>A <see cref="bool" /> value to represents whether player input
        /// satisfies this object condition</returns>
        public override bool Detect()
        {
            return _swiped && base.Detect();
        }

    }
}
