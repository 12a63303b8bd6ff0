/*
 * Effect that deactivates each selected object, and its children with it, while leaving it in the
 * scene. The object hears OnObjectDisabled first, so its physics body turns its colliders off.
 */
using Assets.Scripts.Constants;
using Assets.Scripts.Utility;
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
            target.TriggerGameScriptEvent(GameScriptEvent.OnObjectDisabled);
            target.SetActive(false);
        }
    }
}
