/*
 * Condition that passes while the caster's count for the chosen EffectCasterEventType is below
 * Count. The count is read from the owning trigger's Caster at each check, so changes to it take
 * effect immediately.
 */
using Assets.Scripts.GameScripts.GameLogic.Effect.Effect;
using Assets.Scripts.GameScripts.GameLogic.Effect.Effect.EffectActivateCondition;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger.TriggerCondition
{
    [AddComponentMenu("GameLogic/EffectTriggerCondition/CasterEventCountLessThan")]
    public class CasterEventCountLessThan : EffectTriggerCondition
    {
        public EffectCaster.EffectCaster.EffectCasterEventType EventType;
        public int Count;
        protected override void Deinitialize()
        {
        }
        public override bool CanTrigger()
        {
            return EffectTrigger.Caster.EffectCasterEventCount(EventType) < Count;
        }
    }
}
