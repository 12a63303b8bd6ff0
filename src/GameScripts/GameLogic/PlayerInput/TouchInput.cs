using System;

using Assets.Scripts.Managers;

using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.PlayerInput
{
    /// <summary>
    /// TouchInput class. Child of PlayerInput class.
    /// </summary>
    public abstract class TouchInput : PlayerInput
    {
        /// <summary>
        /// Called when [begin touch captured].
        /// </summary>
        /// <param name="touch">The touch.</param>
        public virtual void OnBeginTouchCaptured(Touch touch) { }

        /// <summary>
        /// Called when [end touch captured].
        /// </summary>
        /// <param name="touch">The touch.</param>
        public virtual void OnEndTouchCaptured(Touch touch) { }

        /// <summary>
        /// Called when [move touch captured].
        /// </summary>
        /// <param name="touch">The touch.</param>
        public virtual void OnMoveTouchCaptured(Touch touch) { }

        /// <summary>
        /// Called when [stationary touch captured].
        /// </summary>
        /// <param name="touch">The touch.</param>
        public virtual void OnStationaryTouchCaptured(Touch touch) { }
        
        /// <summary>
        /// The InputBlockBox class describes parameters to define a box using percentage of the screen size.
        /// </summary>
        [Serializable]
        public class InputBlockBox
        {
            public float XMin;
            public float XMax;
            public float YMin;
            public float YMax;
        }

        /// <summary>
        /// Raises the initialize event.
        /// </summary>
        protected override void Initialize()
        {
            TouchInputManager.OnBeginTouchCapturedHandler += OnBeginTouchCaptured;
            TouchInputManager.OnEndTouchCapturedHandler += OnEndTouchCaptured;
            TouchInputManager.OnMoveTouchCapturedHandler += OnMoveTouchCaptured;
            TouchInputManager.OnStationaryTouchCapturedHandler += OnStationaryTouchCaptured;
        }

        /// <summary>
        /// Raises the deinitialize event.
        /// </summary>
        protected override void Deinitialize()
        {
            TouchInputManager.OnBeginTouchCapturedHandler -= OnBeginTouchCaptured;
            TouchInputManager.OnEndTouchCapturedHandler -= OnEndTouchCaptured;
            TouchInputManager.OnMoveTouchCapturedHandler -= OnMoveTouchCaptured;
            TouchInputManager.OnStationaryTouchCapturedHandler -= OnStationaryTouchCaptured;
        }

    }
}
