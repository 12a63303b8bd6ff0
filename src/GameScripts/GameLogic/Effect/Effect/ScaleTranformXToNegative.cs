/*
 * Makes each target face the negative x direction by negating localScale.x, and only when that
 * value is positive; y and z stay as they are.
 */
using Assets.Scripts.Constants;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using Assets.Scripts.Utility.GameValue;

using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.Effect
{
    public class ScaleTranformXToNegative : ApplyToTargetsEffect
    {
        protected override void Initialize()
        {
        }

        protected override void ApplyToTarget(GameObject target)
        {
            // Negative or zero scales are left unchanged, so repeated activations never flip the
            // target back.
            if (target.transform.localScale.x > 0)
            {
                target.transform.localScale = new Vector3(-target.transform.localScale.x, target.transform.localScale.y,target.transform.localScale.z);
            }
           
        }
    }
}
