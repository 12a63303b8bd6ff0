/*
 * Raises OnPlayerCollectedCoin with CoinAmount as its only argument on each activation, so one
 * effect instance always reports the same coin amount.
 */
using System.Collections;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using Assets.Scripts.Utility.GameValue;

using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.Effect
{
    public class TriggerOnPlayerCollectedCoin : Effect
    {
        public int CoinAmount;
        protected override void Initialize()
        {
        }

        protected override IEnumerator ActivateEffectHook()
        {
            TriggerGameEvent(GameEvent.OnPlayerCollectedCoin,CoinAmount);
            yield break; 
        }
    }
}
