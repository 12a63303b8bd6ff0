/*
 * Abstract condition whose CanTrigger result is defined by subclasses. Initialize caches the
 * required EffectTrigger on the same object, so any override of Initialize must call this one to
 * keep that field set.
 */
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.Effect.EffectActivateCondition
{
    [RequireComponent(typeof(EffectTrigger.EffectTrigger))]
    public abstract class EffectTriggerCondition : GameLogic
    {
        public EffectTrigger.EffectTrigger EffectTrigger;

        public abstract bool CanTrigger();

        protected override void Initialize()
        {
            EffectTrigger = GetComponent<EffectTrigger.EffectTrigger>();
        }
    }
}
