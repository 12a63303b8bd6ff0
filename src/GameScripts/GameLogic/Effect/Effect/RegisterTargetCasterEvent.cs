/*
 * Increments a caster event counter on each target by sending it a RegisterEffectCasterEvent
 * script event carrying EventType. A stun registration also plays ShockClip.
 */
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectCaster;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using Assets.Scripts.Utility.GameValue;

using UnityEngine;
using UnityEngine.Internal;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.Effect
{
    [AddComponentMenu("GameLogic/Effect/RegisterCasterEvent")]
    public class RegisterTargetCasterEvent : ApplyToTargetsEffect
    {
        public EffectCaster.EffectCaster.EffectCasterEventType EventType;

        public AudioClip ShockClip;
        protected override void ApplyToTarget(GameObject target)
        {
            // The sound plays once per target, so a stun applied to three targets plays it three
            // times.
            if (EventType == EffectCaster.EffectCaster.EffectCasterEventType.CharacterStunned)
            {
                PlaySoundEffect(ShockClip);
            }
            target.TriggerGameScriptEvent(GameScriptEvent.RegisterEffectCasterEvent, EventType);
        }

        protected override void Initialize()
        {
        }
    }
}
