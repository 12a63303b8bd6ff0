/*
 * Runs the free-gift screen. After the first frame ends, it tells GameManager that the scene has
 * finished initializing. A start request pays a random coin amount once, records the opening,
 * sends an openfreegift analytics event and raises the coin reveal. A price-loaded event starts
 * the opening animation with 2f. The screen returns to the main menu only after the
 * lottery-finished event, and only once.
 */
using System.Collections;
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.Managers;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.LevelLogic
{
    public class FreeGiftLotteryLogic : GameLogic
    {
        bool _lotteryStarted;
        bool _lotteryFinished;
        bool _lotteryScreenEnded;

        protected override void Initialize()
        {
            _lotteryStarted = false;
            _lotteryFinished = false;
            _lotteryScreenEnded = false;

            // WaitForEndOfFrame delays the flag until this frame has finished rendering.
            StartCoroutine(FinishLoadingScreen());
        }

        IEnumerator FinishLoadingScreen()
        {
            yield return new WaitForEndOfFrame();
            GameManager.Instance.SceneFinishedInitialization = true;
        }

        protected override void Deinitialize()
        {
        }

        public void StartFreeGiftLottery()
        {
            // Repeated calls do nothing, so coins are paid and tracked only once per Initialize.
            if (_lotteryStarted)
                return;

            _lotteryStarted = true;

            int goldAmount = GetGoldAmount();

            PlayerPrefManager.Instance.ChangeCoinAmountBy(goldAmount);
            PlayerPrefManager.Instance.OpenFreeGift();
            AnalyticsManager.Instance.TrackEvent("openfreegift", new System.Collections.Generic.Dictionary<string, object>()
                                                  {
                                                      {"giftype", GameConstants.GiftPriceType.Coin.ToString()}, 
                                                      {"content", "coin"},
                                                      {"quantity", goldAmount}
                                                  });

            TriggerGameEvent(GameEvent.RevealCoinGift, goldAmount);
        }

        [GameEvent(GameEvent.OnGiftLotteryPriceLoaded)]
        public void OnGiftLotteryPriceLoaded()
        {
            TriggerGameEvent(GameEvent.StartOpenGiftAnimation, 2f);
        }

        [GameEvent(GameEvent.OnGiftLotteryFinished)]
        public void OnGiftLotteryFinished()
        {
            _lotteryFinished = true;
        }

        public void EndLotteryScreen()
        {
            if (!_lotteryFinished || _lotteryScreenEnded)
                return;

            _lotteryScreenEnded = true;

            GameManager.Instance.LoadLevel(GameConstants.Level.MainMenu, true, null);
        }

        /// <summary>
        /// Picks the tier from the count of opened gifts, checked in order. A count of 1 or less
        /// gives 88 to 91, since int Range excludes the max. A count of 2, 6 or any multiple of 9
        /// rolls high. Other multiples of 5 or 8 roll low, and everything else rolls medium. For
        /// example, 10 and 40 roll low, 7 rolls medium, and 45 rolls high because the 9 check comes
        /// first.
        /// </summary>
        int GetGoldAmount()
        {
            int opened = PlayerPrefManager.Instance.TotalFreeGiftOpened();

            if (opened <= 1)
                return UnityEngine.Random.Range(88, 92);
            if (opened < 3 || opened == 6 || opened % 9 == 0)
                return RollHighGold();
            if (opened % 5 == 0 || opened % 8 == 0)
                return RollLowGold();

            return RollMediumGold();
        }

        /// <summary>
        /// The +1 makes int Random.Range include the configured maximum, e.g. a min of 100 and a
        /// max of 150 yield 100 to 150; the medium and low rolls below work the same way.
        /// </summary>
        int RollHighGold()
        {
            return UnityEngine.Random.Range(GameManager.Instance.HighGoldRollMin,
                                            GameManager.Instance.HighGoldRollMax + 1);
        }

        int RollMediumGold()
        {
            return UnityEngine.Random.Range(GameManager.Instance.MediumGoldRollMin,
                                            GameManager.Instance.MediumGoldRollMax + 1);
        }

        int RollLowGold()
        {
            return UnityEngine.Random.Range(GameManager.Instance.LowGoldRollMin,
                                            GameManager.Instance.LowGoldRollMax + 1);
        }
    }
}
