using Assets.Scripts.GameScripts.GameLogic.Utility;

using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.PlayerInput
{
    /// <summary>
    /// PlayerInput class. Child of GameLogic class.
    /// </summary>
    [RequireComponent(typeof(TimeDispatcher))]
    public abstract class PlayerInput : GameLogic
    {
        /// <summary>
        /// The cool down timer of input
        /// </summary>
        public TimeDispatcher CoolDownTimeDispatcher;

        /// <summary>
        /// Determines whether this instance is detect.
        /// </summary>
        /// <returns>A <see cref="bool" /> value to represents if player input satisfies this
        /// object condition</returns>
        public virtual bool Detect()
        {
            return IsNotInCooldown();
        }

        /// <summary>
        /// Determines whether this instance is not in cool down.
        /// </summary>
        /// <returns>A <see cref="bool" /> value to represents whether this object is in cool down</returns>
        protected bool IsNotInCooldown()
        {
            return CoolDownTimeDispatcher.Dispatch();
        }

    }
}
