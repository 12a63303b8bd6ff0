/*
 * Cooldown condition that delegates to a TimeDispatcher. CanTrigger asks whether the dispatcher
 * can dispatch, and each successful activation of the owning trigger calls Dispatch to restart the
 * wait.
 */
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.Effect.Effect;
using Assets.Scripts.GameScripts.GameLogic.Effect.Effect.EffectActivateCondition;
using Assets.Scripts.GameScripts.GameLogic.Utility;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger.TriggerCondition
{
    [AddComponentMenu("GameLogic/EffectTriggerCondition/CoolDown")]
    [RequireComponent(typeof(TimeDispatcher))]
    public class CoolDown : EffectTriggerCondition
    {
        /// <summary>
        /// Both methods dereference this field; RequireComponent adds a TimeDispatcher to the
        /// GameObject, but this class does not assign the field from it.
        /// </summary>
        public TimeDispatcher CoolDownTimeDispatcher;
        protected override void Deinitialize()
        {
            
        }

        public override bool CanTrigger()
        {
            return CoolDownTimeDispatcher.CanDispatch();
        }

        [GameScriptEvent(GameScriptEvent.EffectTriggerSucceed)]
        public void ResetCooldown(EffectTrigger effectTrigger)
        {
            // Only the owning trigger's successes restart the cooldown.
            if (effectTrigger == EffectTrigger)
            {
                CoolDownTimeDispatcher.Dispatch();
            }
        }
    }
}
