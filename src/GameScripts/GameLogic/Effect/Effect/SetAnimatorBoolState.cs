/*
 * Sends each target a SetAnimatorBoolState script event carrying BoolParameterName and Value.
 * Applying the value is left to whatever handles that event on the target.
 */
using Assets.Scripts.Constants;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using Assets.Scripts.Utility.GameValue;
using UnityEngine;


namespace Assets.Scripts.GameScripts.GameLogic.Effect.Effect
{
    public class SetAnimatorBoolState : ApplyToTargetsEffect
    {
        public string BoolParameterName;
        public bool Value;
        protected override void Initialize()
        {
        }

        protected override void ApplyToTarget(GameObject target)
        {
            target.TriggerGameScriptEvent(GameScriptEvent.SetAnimatorBoolState, BoolParameterName, Value);
        }
    }
}
