/*
 * Base of the effects an EffectTrigger activates. ActivateEffect marks the effect activated, runs
 * the subclass's hook to its end and clears the mark. The effect may activate when every
 * EffectActivateCondition on its GameObject that names it allows it. Its trigger is the first
 * EffectTrigger on its own GameObject or up its parents, found on first use.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.Effect
{
    public abstract class Effect : GameLogic
    {
        private EffectTrigger.EffectTrigger _effectTrigger;

        public EffectTrigger.EffectTrigger EffectTrigger
        {
            get
            {
                for (var t = transform; _effectTrigger == null && t != null; t = t.parent)
                {
                    _effectTrigger = t.GetComponent<EffectTrigger.EffectTrigger>();
                }

                return _effectTrigger;
            }
        }

        public bool Activated { get; private set; }

        public bool CanActivate
        {
            get
            {
                return GetComponents<EffectTrigger.TriggerCondition.EffectActivateCondition>()
                    .Where(c => c.Effect == this)
                    .All(c => c.CanActivate());
            }
        }

        public IEnumerator ActivateEffect()
        {
            Activated = true;
            yield return ActivateEffectHook();
            Activated = false;
        }

        protected abstract IEnumerator ActivateEffectHook();

        protected override void Deinitialize()
        {
            Activated = false;
        }
    }
}
