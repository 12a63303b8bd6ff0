/*
 * Effect trigger that calls Activate on every fixed physics step, but only while the gameplay
 * level manager reports a level in process.
 */
using Assets.Scripts.Managers;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger
{
    [AddComponentMenu("EffectTrigger/UpdateEffectTrigger")]
    public class UpdateEffectTrigger : EffectTrigger
    {
        protected virtual void FixedUpdate()
        {
            if (!GameplayLevelManager.Instance.LevelInProcess)
                return;

            Activate();
        }
    }
}
