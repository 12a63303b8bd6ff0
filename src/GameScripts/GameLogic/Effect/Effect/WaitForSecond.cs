/*
 * Delays an effect chain for WaitTime seconds of unpaused time. It loops on short waits and counts
 * time only on frames where the game is not paused.
 */
using System;
using System.Collections;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using Assets.Scripts.Utility.GameValue;

using UnityEngine;
using UnityEngine.Internal;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.Effect
{
    public class WaitForSecond : Effect
    {
        [Range(0,100)]
        public float WaitTime;

        protected override void Initialize()
        {
           
        }

        protected override IEnumerator ActivateEffectHook()
        {
            // A wait time near zero ends at once, without yielding a frame.
            if (Mathf.Approximately(0,WaitTime))
            {
                yield break;
            }
            float waitedTime = 0;

            while (waitedTime < WaitTime)
            {
                yield return new WaitForSeconds(Time.deltaTime);

                if (!GameManager.GameIsPaused)
                {
                    // Frames seen while paused add nothing, so only unpaused deltaTime counts
                    // toward WaitTime.
                    waitedTime += Time.deltaTime;
                }
            }
        }
    }
}
