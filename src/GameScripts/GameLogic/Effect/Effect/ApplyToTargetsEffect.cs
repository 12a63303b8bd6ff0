/*
 * Base for effects that run one action on each selected object. The activation hook picks objects
 * from the effect trigger, its caster, or this object's root, and hands each one to ApplyToTarget.
 * All the work happens before the coroutine's first yield, so it completes in a single step.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.Effect
{
    public abstract class ApplyToTargetsEffect : Effect
    {
        public enum TargetType
        {
            Caster = 1,
            TriggerFirstTarget = 10,
            TriggerAllTargets = 11,
            CasterFirstTarget = 20,
            CasterAllTargets = 21,
            RootTransform = 30,
        }

        /// <summary>
        /// The default value 0 matches no member, so an unset value applies to nothing.
        /// </summary>
        public TargetType ApplyTargetType;

        protected override IEnumerator ActivateEffectHook()
        {
            switch (ApplyTargetType)
            {
                case TargetType.Caster:
                    ApplyToTarget(EffectTrigger.Caster.gameObject);
                    break;
                case TargetType.TriggerFirstTarget:
                    ApplyToTarget(EffectTrigger.FirstTarget);
                    break;
                case TargetType.TriggerAllTargets:
                    foreach (var target in EffectTrigger.Targets)
                    {
                        ApplyToTarget(target);
                    }
                    break;
                case TargetType.CasterFirstTarget:
                    ApplyToTarget(EffectTrigger.Caster.FirstTarget);
                    break;
                case TargetType.CasterAllTargets:
                    foreach (var target in EffectTrigger.Caster.Targets)
                    {
                        ApplyToTarget(target);
                    }
                    break;
                case TargetType.RootTransform:
                    // transform.root is the topmost parent, or this object itself when it has no
                    // parent.
                    ApplyToTarget(transform.root.gameObject);
                    break;
            }



            yield break;
        }

        /// <summary>
        /// Called once per selected object, in list order for the all-targets options.
        /// </summary>
        protected abstract void ApplyToTarget(GameObject target);
    }
}
