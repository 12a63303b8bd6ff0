/*
 * Sends each target an UnregisterEffectCasterEvent script event carrying EventType. An
 * EffectCaster on the target handles it by decrementing its count for that type. Unlike the
 * register effect, it plays no sound.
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
    [AddComponentMenu("GameLogic/Effect/UnRegisterCasterEvent")]
    public class UnregisterTargetCasterEvent : ApplyToTargetsEffect
    {
        public EffectCaster.EffectCaster.EffectCasterEventType EventType;
        protected override void ApplyToTarget(GameObject target)
        {
            target.TriggerGameScriptEvent(GameScriptEvent.UnregisterEffectCasterEvent, EventType);
        }

        protected override void Initialize()
        {
        }
    }
}
