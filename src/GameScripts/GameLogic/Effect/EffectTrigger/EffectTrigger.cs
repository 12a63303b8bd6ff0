/*
 * Base component that runs an ordered set of Effect components when a subclass or player input
 * calls Activate. FirstTimeInitialize groups the serialized effects by their order values.
 * Activate checks every EffectTriggerCondition on the GameObject and the global pause flag,
 * refreshes Targets, and raises EffectTriggerSucceed or EffectTriggerFailed on the caster. It then
 * starts a coroutine that runs each order group in ascending order and waits for the group to
 * finish before starting the next. The caster is found lazily by walking up the parent chain, and
 * ActivatingCount lets overlapping activations run unless a condition forbids them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.Effect.Effect;
using Assets.Scripts.GameScripts.GameLogic.Effect.Effect.EffectActivateCondition;
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectCaster;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using Assets.Scripts.GameScripts.GameLogic.PlayerInput;
using Assets.Scripts.GameScripts.GameLogic.Utility;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger
{
    [ExecuteInEditMode]
    [AddComponentMenu("GameLogic/EffectTrigger")]
    public abstract class EffectTrigger : GameLogic
    {
        [SerializeField]
        private EffectCaster.EffectCaster _caster;

        public bool IsActivated;

        /// <summary>
        /// Number of ActivateEffects coroutines that have started and not yet finished; Activate
        /// increments it and the end of each run decrements it.
        /// </summary>
        public int ActivatingCount;

        public List<Effect.Effect> _effects;

        /// <summary>
        /// Parallel to _effects: _effects[i] goes into the group keyed by _effectsOrder[i], so this
        /// list needs at least as many entries as _effects.
        /// </summary>
        public List<int> _effectsOrder;

        //A dictionary stores by asending effect orders. The effect order represents the order that the effect is applied.
        //The effect with higher order are applied later than those with lower order. So that higher order effects can use
        //the effects with lower order modifies the effect casters and effect targets.
        private SortedDictionary<int, List<Effect.Effect>> _soretedEffects;

        public List<GameObject> Targets;

        [Range(0, 1)]
        private float _coolDownPercentage;

        private List<EffectTriggerCondition> _triggerConditions;

        [GameScriptEvent(GameScriptEvent.UpdateEffectCooldownPercentage)]
        public void UpdateCoolDownPercentage(EffectTrigger effectTrigger, float percentage)
        {
            _coolDownPercentage = percentage;
        }

        /// <summary>
        /// Walks up recursively from parent until an ancestor holding an EffectCaster is found,
        /// then stores it; if none is found up to the root, Caster is left unchanged.
        /// </summary>
        private void GetCaster(Transform parent)
        {
            if (parent != null)
            {
                if (parent.gameObject.GetComponent<EffectCaster.EffectCaster>() != null)
                {
                    Caster = parent.gameObject.GetComponent<EffectCaster.EffectCaster>();
                    return;
                }
                GetCaster(parent.parent);
            }
        }

        protected override void FirstTimeInitialize()
        {
            base.FirstTimeInitialize();

            // Only the EffectTriggerCondition components on this same GameObject are collected,
            // and CanActivate checks exactly this list.
            _triggerConditions = GetComponents<EffectTriggerCondition>().ToList();

            _soretedEffects = new SortedDictionary<int, List<Effect.Effect>>();

            if (_effects == null || _effects.Count == 0)
            {
                _effects = new List<Effect.Effect>();
            }
            else
            {
                // Example: _effects [A,B,C] with _effectsOrder [2,0,2] gives groups {0:[B],
                // 2:[A,C]}, so B runs first and A and C start together afterwards.
                for (var i = 0; i < _effects.Count; i++)
                {
                    if (!_soretedEffects.ContainsKey(_effectsOrder[i]))
                    {
                        _soretedEffects.Add(_effectsOrder[i], new List<Effect.Effect>());
                    }
                    _soretedEffects[_effectsOrder[i]].Add(_effects[i]);
                }
            }
        }

        protected override void Initialize()
        {
            IsActivated = false;
            _coolDownPercentage = 1;
            // Clearing the caster makes the next read of Caster search the parents again.
            Caster = null;
            Targets = new List<GameObject>();
            ActivatingCount = 0;
        }

        protected override void Deinitialize()
        {
        }

        public EffectCaster.EffectCaster Caster
        {
            get
            {
                // Lazy lookup: the search starts at the parent, so an EffectCaster on this same
                // GameObject is not found this way.
                if (_caster == null)
                {
                    GetCaster(transform.parent);
                }
                return _caster;
            }
            private set
            {
                _caster = value;
            }
        }
        
        public GameObject FirstTarget
        {
            get { return Targets.FirstOrDefault(); }
        }

        public bool HasTarget
        {
            // True when at least one entry is non-null; FirstTarget can still be null if the first
            // slot is null.
            get { return Targets.Any(o => o != null); }
        }

        public bool CanActivate()
        {
            // An empty condition list passes, because All is true for no elements; the pause check
            // applies either way.
            return _triggerConditions.All(c => c.CanTrigger()) && !GameManager.GameIsPaused;
        }

        public void Activate()
        {
            if (CanActivate())
            {
                // Targets are refreshed before the success event, so listeners and effects read
                // this activation's targets.
                UpdateTargets();
                ActivatingCount++;
                IsActivated = true;
                // Raised before the effects start; conditions such as CoolDown and the count
                // limits update themselves from this event.
                Caster.TriggerGameScriptEvent(GameScriptEvent.EffectTriggerSucceed, this);
                StartCoroutine(ActivateEffects());
            }
            else
            {
                Caster.TriggerGameScriptEvent(GameScriptEvent.EffectTriggerFailed, this);
            }
        }

        private IEnumerator ActivateEffects()
        {
            // SortedDictionary enumerates its keys in ascending order, so lower-order groups run
            // first.
            foreach (var pair in _soretedEffects)
            {
                foreach (var effect in pair.Value)
                {
                    if (effect.CanActivate)
                    {
                        StartCoroutine(effect.ActivateEffect());
                    }
                }

                // Polls every fixed timestep until no effect in the group reports Activated and
                // the game is unpaused; an effect that stays Activated holds back all later groups
                // and the finish event.
                while (pair.Value.Any(e => e.Activated) || GameManager.GameIsPaused)
                {
                    yield return new WaitForSeconds(Time.fixedDeltaTime);
                }
            }
            Caster.TriggerGameScriptEvent(GameScriptEvent.EffectCastFinished, this);
            ActivatingCount--;
            // Example: two overlapping activations give a count of 2; after the first finishes the
            // count is 1 and IsActivated stays true.
            IsActivated = ActivatingCount > 0;
        }

        protected virtual void UpdateTargets()
        {
            // When the caster has no target list, the previous Targets are kept.
            if (Caster.Targets != null)
            {
                Targets = Caster.Targets;
            }
        }

        protected virtual void Update()
        {

        }
    }
}
