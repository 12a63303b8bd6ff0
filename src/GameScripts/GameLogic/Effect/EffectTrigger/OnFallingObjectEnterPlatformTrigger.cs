/*
 * Trigger that activates when the OnFallingObjectEnterPlatform game-script event reports an
 * object, and makes that object the first target.
 */
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger
{
    [AddComponentMenu("EffectTrigger/OnFallingObjectEnterPlatformTrigger")]
    public class OnFallingObjectEnterPlatformTrigger : EffectTrigger
    {
        private GameObject _target;

        [GameScriptEvent(GameScriptEvent.OnFallingObjectEnterPlatform)]
        public void OnFallingObjectEnterPlatform(GameObject obj)
        {
            // _target has to be set before Activate, because Activate calls UpdateTargets, which
            // copies it into Targets.
            _target = obj;
            Activate();
        }

        /// <summary>
        /// Replaces only slot 0; a first call on an empty list creates a one-element list.
        /// </summary>
        protected override void UpdateTargets()
        {
            if (Targets.Count < 1)
            {
                Targets = new List<GameObject>() { _target };
            }
            else
            {
                Targets[0] = _target;
            }
        }
    }
}
