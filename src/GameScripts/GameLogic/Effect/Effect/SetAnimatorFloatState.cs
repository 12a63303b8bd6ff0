/*
 * Sends each target a SetAnimatorFloatState script event carrying FloatParameterName and Value.
 * Applying the value is left to whatever handles that event on the target.
 */
using Assets.Scripts.Constants;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using Assets.Scripts.Utility.GameValue;

using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.Effect
{
    public class SetAnimatorFloatState : ApplyToTargetsEffect
    {
        public string FloatParameterName;
        public float Value;
        protected override void Initialize()
        {
        }

        protected override void ApplyToTarget(GameObject target)
        {
            target.TriggerGameScriptEvent(GameScriptEvent.SetAnimatorFloatState, FloatParameterName, Value);
        }
    }
}
