/*
 * Effect that sends each selected object a slipperiness-change script event carrying Force and
 * then Time, so receivers read the arguments in that order.
 */
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger;
using Assets.Scripts.Utility;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.Effect
{
    public class ChangeCharacterSlipperiness : ApplyToTargetsEffect
    {
        /// <summary>
        /// Both values pass through unchanged; nothing here limits their range.
        /// </summary>
        public float Force;
        public float Time;

        protected override void Initialize()
        {

        }

        protected override void ApplyToTarget(GameObject target)
        {
            target.TriggerGameScriptEvent(GameScriptEvent.ChangeCharacterSlipperiness, new object[]
            {
                Force, Time
            });
        }
    }
}
