using Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger.TriggerConditionParameter;
using Assets.Scripts.Constants;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using Assets.Scripts.Utility.EventHandlerExtension;
using Assets.Scripts.Utility.GameObjectExtension;
using Assets.Scripts.Utility.GameValue;
using UnityEngine;
using Timer = Assets.Scripts.Utility.Timer;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.Effect
{
    [AddComponentMenu("GameLogic/Effect/RigidMoveDown")]
    [RequireComponent(typeof(GameValue))]
    public class RigidMoveDown : ApplyToTargetsEffect
    {
        public GameValue Speed;

        protected override void Initialize()
        {
           
        }
        
        protected override void ApplyToTarget(GameObject target)
        {
            target.TriggerGameScriptEvent(GameScriptEvent.RigidMoveToDirection, new Vector2(0,-1),Speed.Value);
        }
    }
}
