/*
 * Trigger condition that lets an effect fire only while its owning trigger is not already
 * activated; it keeps no state, so its setup and teardown are empty.
 */
using Assets.Scripts.GameScripts.GameLogic.Effect.Effect.EffectActivateCondition;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger.TriggerCondition
{
    [AddComponentMenu("GameLogic/EffectTriggerCondition/EffectNotActivated")]
    public class EffectNotActivated : EffectTriggerCondition
    {
        public override bool CanTrigger()
        {
            // Inverts the trigger's own flag, so the condition passes only while that trigger is
            // inactive.
            return !EffectTrigger.IsActivated;
        }

        protected override void Initialize()
        {
        }

        protected override void Deinitialize()
        {
        }
    }
}
