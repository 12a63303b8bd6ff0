/*
 * Shakes each target by sending it a PushToDirection event. Each direction component is drawn at
 * random from -1 to 1, with speed 3, time 0.05, quintic in-out easing and the reverse flag set. A
 * new direction is drawn for every target on every activation.
 */
using System;
using Assets.Scripts.Constants;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using Assets.Scripts.Utility.GameValue;

using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.Effect
{
    [AddComponentMenu("GameLogic/Effect/RandomShake")]
    public class RandomShake : ApplyToTargetsEffect
    {
        protected override void Initialize()
        {
          
        }

        protected override void ApplyToTarget(GameObject target)
        {
            target.TriggerGameScriptEvent(GameScriptEvent.PushToDirection, new Vector2(Random.Range(-1f, 1), Random.Range(-1f, 1)), 3f, 0.05f, EasingType.Quintic, EasingCurve.InOut, true);
        }
       
    }
}
