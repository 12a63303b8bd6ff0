/*
 * Pushes each target right through a PushToDirection event built from (1, 0), Speed, PushTime and
 * the easing settings. Its own pair of script events adds to those two values or restores them.
 */
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using Assets.Scripts.Utility.GameValue;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.Effect
{
    public class RigidPushRight : ApplyToTargetsEffect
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
            target.TriggerGameScriptEvent(GameScriptEvent.PushToDirection,new Vector2(1, 0),Speed.Value,PushTime.Value,EasingType,EasingCurve,Reverse);
        }

        [GameScriptEvent(GameScriptEvent.ChangeRigidPushRightForceAndTime)]
        public void ChangeRigidPushRightForceAndTime(float force, float time)
        {
            // Deltas accumulate and may be negative: a force of -2 applied to a Speed of 5 leaves
            // 3.
            Speed.Value += force;
            PushTime.Value += time;
        }

        [GameScriptEvent(GameScriptEvent.ChangeRigidPushRightForceAndTimeToOriginal)]
        public void ChangeRigidPushRightForceAndTimeToOriginal()
        {
            // Resetting both values together keeps speed and duration in step after any number of
            // changes.
            Speed.ResetToInitialStatus();
            PushTime.ResetToInitialStatus();
        }
    }
}
