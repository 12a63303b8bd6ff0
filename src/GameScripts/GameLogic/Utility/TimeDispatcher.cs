/*
 * A repeating interval on scaled time. Dispatch answers whether TimeInterval seconds have passed
 * since the last dispatch and, if so, starts the interval again; CanDispatch asks the same without
 * restarting. The first dispatch after each enable always succeeds.
 */
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Utility
{
    public class TimeDispatcher : GameLogic
    {
        public float TimeInterval;

        private float _lastDispatchTime;

        protected override void Initialize()
        {
            _lastDispatchTime = float.NegativeInfinity;
        }

        public bool CanDispatch()
        {
            return Time.time - _lastDispatchTime >= TimeInterval;
        }

        public bool Dispatch()
        {
            if (!CanDispatch())
            {
                return false;
            }

            _lastDispatchTime = Time.time;
            return true;
        }
    }
}
