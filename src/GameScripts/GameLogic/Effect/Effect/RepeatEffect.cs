/*
 * Runs another effect RepeatTime times in sequence. It waits for each run's coroutine to finish,
 * then pauses RepeatCooldown seconds before going on.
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
    /// <summary>
    /// An effect that can repeat another effect multiple times.
    /// </summary>
    public class RepeatEffect : Effect
    {
        public Effect Effect;

        [Range(0,1000)]
        public int RepeatTime;

        [Range(0, 1000)]
        public float RepeatCooldown;

        protected override void Initialize()
        {
           
        }

        protected override IEnumerator ActivateEffectHook()
        {
            int repeatCounter = 0;
            while (repeatCounter < RepeatTime)
            {
                // Polls every 0.1 s until the inner effect may activate; if it never can, this
                // coroutine keeps waiting.
                while (!Effect.CanActivate)
                {
                    yield return new WaitForSeconds(0.1f);
                }
                yield return StartCoroutine(Effect.ActivateEffect());
                repeatCounter++;
                // The cooldown also follows the last run: with RepeatTime 3 and cooldown 2, the
                // hook ends 2 s after the third run.
                if (RepeatCooldown > 0)
                {
                    yield return new WaitForSeconds(RepeatCooldown);
                }
            }
        }
    }
}
