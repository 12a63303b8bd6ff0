/*
 * Moves each target right by sending it a RigidMoveToDirection script event with the unit vector
 * (1, 0). The Speed value is read anew on each application.
 */
using Assets.Scripts.Constants;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using Assets.Scripts.Utility.GameValue;

using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.Effect
{
    [AddComponentMenu("GameLogic/Effect/RigidMoveRight")]
    [RequireComponent(typeof(GameValue))]
    public class RigidMoveRight : ApplyToTargetsEffect
    {
        public GameValue Speed;

        protected override void Initialize()
        {
           
        }
        
        protected override void ApplyToTarget(GameObject target)
        {
            target.TriggerGameScriptEvent(GameScriptEvent.RigidMoveToDirection, new Vector2(1, 0), Speed.Value);
        }
    }
}
