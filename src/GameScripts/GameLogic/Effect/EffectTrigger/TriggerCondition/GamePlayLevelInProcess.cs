/*
 * Trigger condition that allows an effect only while the gameplay level manager reports a level in
 * process; it keeps no state of its own to tear down.
 */
using Assets.Scripts.GameScripts.GameLogic.Effect.Effect.EffectActivateCondition;
using Assets.Scripts.Managers;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger.TriggerCondition
{
    public class GamePlayLevelInProcess : EffectTriggerCondition
    {
        protected override void Deinitialize()
        {
        }

        public override bool CanTrigger()
        {
            return GameplayLevelManager.Instance.LevelInProcess;
        }
    }
}
