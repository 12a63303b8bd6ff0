/*
 * Pushes each target upward by sending a PushToDirection script event. Its arguments, in order,
 * are direction (0, 1), the current Speed and PushTime values, and the configured easing type,
 * easing curve and reverse flag.
 */
using Assets.Scripts.Constants;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using Assets.Scripts.Utility.GameValue;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.Effect
{
    [RequireComponent(typeof(GameValue))]
    public class RigidPushUp : ApplyToTargetsEffect
    {
        public GameValue Speed;
        public GameValue PushTime;
        public EasingType EasingType;
        public EasingCurve EasingCurve;
        public bool Reverse;

        protected override void Initialize()
        {
           
        }
        
        protected override void ApplyToTarget(GameObject target)
        {
            target.TriggerGameScriptEvent(GameScriptEvent.PushToDirection,new Vector2(0, 1),Speed.Value,PushTime.Value,EasingType,EasingCurve,Reverse);
        }
    }
}
