/*
 * Shrinks each target to zero scale through the ScaleTo extension over Time. Inside this class,
 * Time is this public float field rather than Unity's Time class.
 */
using Assets.Scripts.Constants;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using Assets.Scripts.Utility.GameValue;

using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.Effect
{
    public class ScaleTransformToZero : ApplyToTargetsEffect
    {
        public float Time;
        
        protected override void Initialize()
        {
        }

        protected override void ApplyToTarget(GameObject target)
        {
            target.ScaleTo(Vector3.zero,Time);
        }
    }
}
