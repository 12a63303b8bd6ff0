/*
 * Holds the effect triggers found under this object, a target list and a per-type counter of
 * caster events. Other effects change the counter through the RegisterEffectCasterEvent and
 * UnregisterEffectCasterEvent script events. Each change is rebroadcast as a script event carrying
 * the new count. Initialize must run before the counter is read or changed, because it creates the
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger;
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger.TriggerCondition;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using Assets.Scripts.Utility.GameValue;

using UnityEngine;
using UnityEngine.Assertions;
using Random = UnityEngine.Random;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.EffectCaster
{
    public class EffectCaster : GameLogic
    {
        /// <summary>
        /// The kinds of caster state that effects count; the values start at 1.
        /// </summary>
        public enum EffectCasterEventType
        {
            CharacterMoving = 1,
            CharacterStunned = 2,
            CharacterDeath = 3,
            CharacterOnPlatform = 4,
            CharacterInMidAir = 5,
        }

        /// <summary>
        /// Maps each event type to its outstanding registrations; types never registered are absent
        /// rather than stored as zero.
        /// </summary>
        protected Dictionary<EffectCasterEventType, int> EffectCasterEventsCount;
        public List<EffectTrigger.EffectTrigger> Effects;

        public List<GameObject> Targets;

        public bool CastingActiveEffect {
            get
            {
                // True if any child trigger is currently activated, and false when there are no
                // triggers.
                return Effects.Any(s => s.IsActivated);
            }
        }

        public GameObject FirstTarget
        {
            get
            {
                // Null when the list is empty or when its first entry is null.
                return Targets.FirstOrDefault();
            }
        }

        public bool HasTarget
        {
            get
            {
                // Skips null entries, so a list holding only nulls reports no target.
                return Targets.Any(o => o != null);
            }
        }
      
        protected override void Initialize()
        {
            // Keeps a target list assigned beforehand and creates an empty one only when none
            // exists.
            if (Targets == null)
            {
                Targets = new List<GameObject>();
            }
            // Effects is rebuilt from child components on every initialization, replacing any list
            // assigned earlier.
            Effects = GetComponentsInChildren<EffectTrigger.EffectTrigger >().ToList();
            
            EffectCasterEventsCount = new Dictionary<EffectCasterEventType, int>();
        }

        protected override void Deinitialize()
        {
        }

        public int EffectCasterEventCount(EffectCasterEventType effectCasterEvent)
        {
            // Types that were never registered read as 0.
            if (!EffectCasterEventsCount.ContainsKey(effectCasterEvent))
            {
                return 0;
            }
            return EffectCasterEventsCount[effectCasterEvent];
        }


        [GameScriptEvent(GameScriptEvent.RegisterEffectCasterEvent)]
        public void RegisterEffectCasterEvent(EffectCasterEventType effectCasterEvent)
        {
            if (!EffectCasterEventsCount.ContainsKey(effectCasterEvent))
            {
                EffectCasterEventsCount.Add(effectCasterEvent, 0);
            }
            // Example: two registrations of CharacterStunned take its count from 0 to 2, and
            // listeners receive 1 and then 2.
            EffectCasterEventsCount[effectCasterEvent] = EffectCasterEventsCount[effectCasterEvent] + 1;
            TriggerGameScriptEvent(GameScriptEvent.OnRegisterEffectCasterEvent, effectCasterEvent, EffectCasterEventsCount[effectCasterEvent]);
        }
        
        [GameScriptEvent(GameScriptEvent.UnregisterEffectCasterEvent)]
        public void UnRegisterEffectCasterEvent(EffectCasterEventType effectCasterEvent)
        {
            if (!EffectCasterEventsCount.ContainsKey(effectCasterEvent))
            {
                // Unregistering a type that was never registered changes nothing and raises no
                // event.
                return ;
            }
            EffectCasterEventsCount[effectCasterEvent] = EffectCasterEventsCount[effectCasterEvent] - 1;
            // Only the new count is passed, without the event type. The count is not floored, so
            // more unregisters than registers take it below zero.
            TriggerGameScriptEvent(GameScriptEvent.OnUnRegisterEffectCasterEvent, EffectCasterEventsCount[effectCasterEvent]);
        }
    }
}
