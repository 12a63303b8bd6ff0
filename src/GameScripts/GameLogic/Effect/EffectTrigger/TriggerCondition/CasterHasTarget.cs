/*
 * Condition that passes only while the owning trigger's caster reports HasTarget, read at each
 * check, so activation needs the caster to currently have a target.
 */
using Assets.Scripts.GameScripts.GameLogic.Effect.Effect;
using Assets.Scripts.GameScripts.GameLogic.Effect.Effect.EffectActivateCondition;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger.TriggerCondition
{
    [AddComponentMenu("GameLogic/EffectTriggerCondition/CasterHasTarget")]
    public class CasterHasTarget : EffectTriggerCondition
    {
        protected override void Deinitialize()
        {
        }

        public override bool CanTrigger()
        {
            return EffectTrigger.Caster.HasTarget;
        }
    }
}
