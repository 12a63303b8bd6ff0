using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.Managers;

using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameScripts.GameLogic.UI
{
    using Assets.Scripts.Utility;

    /// <summary>
    /// The AdsCoinsRewards class. Child of GameLogic class.
    /// </summary>
    public class AdsCoinsRewards : GameLogic
    {
        /// <summary>
        /// The coins rewards amount constant.
        /// </summary>
        private const int CoinsRewardsAmount = 20;

        /// <summary>
        /// The lottery started flag.
        /// </summary>
        private bool _lotteryStarted = false;

        /// <summary>
        /// The lottery finished flag.
        /// </summary>
        private bool _lotteryFinished = false;

        /// <summary>
        /// The lottery screen ended flag.
        /// </summary>
        private bool _lotteryScreenEnded = false;

        /// <summary>
        /// The Initialize method.
        /// </summary>
        protected override void Initialize()
        {
            _lotteryStarted = false;
            _lotteryFinished = false;
            _lotteryScreenEnded = false;
            GameManager.Instance.SceneFinishedInitialization = true;
        }

        /// <summary>
        /// The Deinitialize method.
        /// </summary>
        protected override void Deinitialize()
        {
        }

        /// <summary>
        /// The Update method.
        /// </summary>
        protected void Update()
        {
            if (_lotteryStarted)
            {
                return;
            }

            _lotteryStarted = true;
            this.StartShowReward();
        }

        /// <summary>
        /// Starts the reveal reward gift animation.
        /// </summary>
        public void StartShowReward()
        {
            PlayerPrefManager.Instance.ChangeCoinAmountBy(CoinsRewardsAmount);
            this.TriggerGameEvent(GameEvent.RevealCoinGift, CoinsRewardsAmount);
        }

        /// <summary>
        /// Called when [gift lottery price loaded].
        /// </summary>
        [GameEvent(GameEvent.OnGiftLotteryPriceLoaded)]
        public void OnGiftLotteryPriceLoaded()
        {
            this.TriggerGameEvent(GameEvent.StartOpenGiftAnimation, 2.0f);
        }

        /// <summary>
        /// Called when [gift lottery finished].
        /// </summary>
        [GameEvent(GameEvent.OnGiftLotteryFinished)]
        public void OnGiftLotteryFinished()
        {
            _lotteryFinished = true;
        }

        /// <summary>
        /// Ends the lottery screen.
        /// </summary>
        public void EndLotteryScreen()
        {
            if (!_lotteryFinished || _lotteryScreenEnded)
            {
                return;
            }

            _lotteryScreenEnded = true;

            GameManager.Instance.LoadLevel(GameConstants.Level.MainMenu);
        }
    }
}
