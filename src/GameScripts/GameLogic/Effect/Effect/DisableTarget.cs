/*
 * Effect that deactivates each selected object, and its children with it, while leaving it in the
 * scene.
 */
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.Effect
{
    public class DisableTarget : ApplyToTargetsEffect
    {
        protected override void Initialize()
        {
            
        }

        protected override void ApplyToTarget(GameObject target)
        {
            target.SetActive(false);
        }
    }
}
