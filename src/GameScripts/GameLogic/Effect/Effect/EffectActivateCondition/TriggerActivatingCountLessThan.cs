/*
 * Lets an effect activate only while its trigger's ActivatingCount is strictly below
 * LessThanCount.
 */
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger.TriggerCondition;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.Effect.EffectActivateCondition
{
    public class TriggerActivatingCountLessThan : Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger.TriggerCondition.EffectActivateCondition
    {
        public int LessThanCount;

        protected override void Initialize()
        {
            
        }

        public override bool CanActivate()
        {
            // The comparison is strict: with LessThanCount 3, counts 0, 1 and 2 pass and 3 fails.
            return Effect.EffectTrigger.ActivatingCount < LessThanCount;
        }
    }
}
