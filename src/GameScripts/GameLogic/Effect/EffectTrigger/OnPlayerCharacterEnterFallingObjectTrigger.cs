/*
 * Trigger that activates when a player character enters a falling object, but only when the
 * falling object's kill method is NoEffect; the falling object becomes the first target.
 */
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger
{
    [AddComponentMenu("EffectTrigger/OnPlayerCharacterEnterFallingObjectTrigger")]
    public class OnPlayerCharacterEnterFallingObjectTrigger : EffectTrigger
    {
        private GameObject _target;

        [GameScriptEvent(GameScriptEvent.OnPlayerCharacterEnterFallingObjectTrigger)]
        public void OnPlayerCharacterEnterFallingObject(GameObject obj)
        {
            // Any other kill method returns early without calling Activate, so no failure event is
            // raised either; obj needs a FallingObject component, or this line throws.
            if (obj.GetComponent<FallingObject>().CharacterKillMethod != FallingObject.KillMethod.NoEffect)
            {
                return;
            }
            _target = obj;
            Activate();
        }
        /// <summary>
        /// Overwrites slot 0 with the stored object and creates the list on first use.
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
