/*
 * Trigger condition that lets an effect fire at most once for each first target. CanTrigger
 * refuses any first target already in the list, and a successful-trigger event adds it. The list
 * is rebuilt on every Initialize, so the records start empty each time.
 */
using System.Collections.Generic;
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.Effect.Effect.EffectActivateCondition;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger.TriggerCondition
{
    [AddComponentMenu("GameLogic/EffectTriggerCondition/OneTimeOnlyPerTargetFirstTarget")]
    public class OneTimeOnlyPerTargetFirstTarget : EffectTriggerCondition
    {
        public List<GameObject> RecordedTargets;

        protected override void Initialize()
        {
            base.Initialize();

            RecordedTargets = new List<GameObject>();
        }

        protected override void Deinitialize()
        {
        }

        public override bool CanTrigger()
        {
            return !RecordedTargets.Contains(EffectTrigger.FirstTarget);
        }

        [GameScriptEvent(GameScriptEvent.EffectTriggerSucceed)]
        public void OnEffectTriggerSucceed(EffectTrigger effectTrigger)
        {
            // Success events from other triggers are ignored, so only this condition's own trigger
            // records targets.
            if (effectTrigger != EffectTrigger)
                return;

            RecordedTargets.Add(EffectTrigger.FirstTarget);
        }
    }
}
