/*
 * Condition that limits how many activations of the owning trigger may run at once. The counter
 * rises on EffectTriggerSucceed and falls on EffectCastFinished, each only for that trigger.
 */
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.Effect.Effect.EffectActivateCondition;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger.TriggerCondition
{
    public class ActivatingCountLessThan : EffectTriggerCondition
    {
        public int Count;
        private int _currentCount;

        protected override void Initialize()
        {
            base.Initialize();
            _currentCount = 0;
        }

        protected override void Deinitialize()
        {
        }

        public override bool CanTrigger()
        {
            // Example: Count 1 makes the trigger refuse new activations until the current
            // ActivateEffects run raises EffectCastFinished.
            return _currentCount < Count;
        }

        [GameScriptEvent(GameScriptEvent.EffectTriggerSucceed)]
        public void OnEffectTriggerSucceed(EffectTrigger effectTrigger)
        {
            if (effectTrigger == EffectTrigger)
            {
                _currentCount ++;
            }
        }


        [GameScriptEvent(GameScriptEvent.EffectCastFinished)]
        public void EffectCastFinished(EffectTrigger effectTrigger)
        {
            if (effectTrigger == EffectTrigger)
            {
                // Paired with the increment, because EffectTrigger raises EffectCastFinished once
                // per successful activation after its last effect group ends.
                _currentCount--;
            }
        }
    }
}
