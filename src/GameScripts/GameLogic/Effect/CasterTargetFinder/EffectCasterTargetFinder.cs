/*
 * Writes found objects into the required EffectCaster's target list. Subclasses detect objects and
 * call ChangeTargets, which the collection method turns into replacing the first entry, appending,
 * or clearing and then appending. The caster is fetched once in first-time initialization, and
 * ChangeTargets relies on that having run.
 */
using System.Collections.Generic;
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectCaster;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.CasterTargetFinder
{
    [RequireComponent(typeof(EffectCaster.EffectCaster))]
    public abstract class EffectCasterTargetFinder : GameLogic
    {
        public enum FinderCollectionType
        {
            ChangeFirstTarget = 1,
            AppendToTargets = 2,
            ChangeAllTargets = 3,
        }
        
        /// <summary>
        /// With Targets [A, B] and new target C: ChangeFirstTarget gives [C, B], AppendToTargets
        /// gives [A, B, C], and ChangeAllTargets gives [C]. The default value 0 matches no case, so
        /// the targets then never change.
        /// </summary>
        public FinderCollectionType FinderCollectionMethod;

        public EffectCaster.EffectCaster Caster;

        protected override void FirstTimeInitialize()
        {
            base.FirstTimeInitialize();
            
            Caster = GetComponent<EffectCaster.EffectCaster>();
        }

        protected void ChangeTargets(List<GameObject> targets)
        {
            switch (FinderCollectionMethod)
            {
                case FinderCollectionType.ChangeFirstTarget:
                    ChangeFirstTarget(targets);
                    break;
                case FinderCollectionType.ChangeAllTargets:
                    RemoveAllTarget();
                    AppendToTargets(targets);
                    break;
                case FinderCollectionType.AppendToTargets:
                    AppendToTargets(targets);
                    break;
            }
        }

        protected void ChangeTargets(GameObject target)
        {
            switch (FinderCollectionMethod)
            {
                case FinderCollectionType.ChangeFirstTarget:
                    ChangeFirstTarget(target);
                    break;
                case FinderCollectionType.ChangeAllTargets:
                    RemoveAllTarget();
                    AppendToTargets(target);
                    break;
                case FinderCollectionType.AppendToTargets:
                    AppendToTargets(target);
                    break;
            }
        }

        private void ChangeFirstTarget(GameObject target)
        {
            // An empty list gets the target added as its only entry instead of an index write.
            if (Caster.Targets.Count <= 0)
            {
                Caster.Targets.Add(target);
            }
            else
            {
                Caster.Targets[0] = target;
            }
        }

        private void ChangeFirstTarget(List<GameObject> targets)
        {
            // A null or empty list still writes null as the first target, so an existing first
            // target is replaced by null rather than kept.
            if (targets == null || targets.Count <= 0)
            {
                ChangeFirstTarget((GameObject) null);
            }
            else
            {
                // Only targets[0] is used; any later entries are dropped.
                ChangeFirstTarget(targets[0]);
            }
        }

        private void AppendToTargets(GameObject target)
        {
            // There is no duplicate check, so repeated finds list the same object again.
            Caster.Targets.Add(target);
        }

        private void AppendToTargets(List<GameObject> targets)
        {
            Caster.Targets.AddRange(targets);
        }

        private void RemoveTarget(GameObject target)
        {
            Caster.Targets.Remove(target);
        }

        private void RemoveAllTarget()
        {
            Caster.Targets.Clear();
        }
    }
}
