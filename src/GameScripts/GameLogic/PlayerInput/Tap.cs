using System.Collections.Generic;
using System.Linq;

using Assets.Scripts.Managers;

using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.PlayerInput
{
    /// <summary>
    /// The Tap class. Child of TouchInput class.
    /// </summary>
    [AddComponentMenu("GameLogic/PlayerInput/Tap")]
    public class Tap : TouchInput
    {
        /// <summary>
        /// The tapped flag.
        /// </summary>
        private bool _tapped;

        /// <summary>
        /// The areas on which the player can not tap to trigger this input.
        /// Defined in percentage of screen width and screen height
        /// </summary>
        public List<InputBlockBox> InputBlockBoxes = null;

        /// <summary>
        /// Called when [begin touch captured].
        /// </summary>
        /// <param name="touch">The touch.</param>
        public override void OnBeginTouchCaptured(Touch touch)
        {
            if (InputBlockBoxes == null ||
                InputBlockBoxes.All(box => touch.position.x / Screen.width < box.XMin || touch.position.x / Screen.width > box.XMax
                    || touch.position.y / Screen.height < box.YMin || touch.position.y / Screen.height > box.YMax))
            {
                _tapped = true;
            }
        }

        /// <summary>
        /// The LateUpdate method.
        /// </summary>
        protected virtual void LateUpdate()
        {
            _tapped = false;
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
            return _tapped && base.Detect();
        }

    }
}
