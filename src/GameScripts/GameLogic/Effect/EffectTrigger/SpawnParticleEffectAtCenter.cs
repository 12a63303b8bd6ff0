/*
 * Effect that raises SpawnParticleEffectAtCharacterCenter on each target passed to ApplyToTarget,
 * with the configured particle effect, emission and time.
 */
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.Effect.Effect;
using static Assets.Scripts.Managers.GameplayCharacterParticleSystemManager;
using Assets.Scripts.Utility;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger
{
    public class SpawnParticleEffectAtCenter : ApplyToTargetsEffect
    {
        public CharacterParticleEffect Effect;
        public float Emission;
        public float Time;

        /// <summary>
        /// Overrides Initialize with an empty body and does not call the base version.
        /// </summary>
        protected override void Initialize()
        {
           
        }

        protected override void ApplyToTarget(GameObject target)
        {
            target.TriggerGameScriptEvent(GameScriptEvent.SpawnParticleEffectAtCharacterCenter,Effect,Emission,Time);
        }
    }
}
