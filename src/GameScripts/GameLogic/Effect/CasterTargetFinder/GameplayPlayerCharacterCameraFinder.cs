/*
 * Listens for the game event that names the gameplay camera's follow target and stores that object
 * in the caster's targets by the configured collection method.
 */
using Assets.Scripts.Attributes;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.CasterTargetFinder
{
    public class GameplayPlayerCharacterCameraFinder : EffectCasterTargetFinder
    {
        protected override void Initialize()
        {

        }

        protected override void Deinitialize()
        {

        }


        [GameEvent(Constants.GameEvent.UpdateGameplayCameraFollowTarget)]
        public void UpdateGameplayCameraFollowTarget(GameObject target)
        {
            ChangeTargets(target);

        }
    }
}
