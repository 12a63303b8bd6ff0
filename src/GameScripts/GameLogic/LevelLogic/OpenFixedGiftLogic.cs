/*
 * Opens a gift whose prize is fixed in advance rather than drawn. One of three PassFixedGiftInfo
 * events stores the prize type and value and sets _priceReceived. OpenGift then unlocks the level
 * or character, or adds coins, through PlayerPrefManager, and fires the matching Reveal event. The
 * animation events follow, and EndLotteryScreen picks the next scene from the stored prize. A
 * PassFixedGiftInfo event must arrive before OpenGift, or the call does nothing.
 */
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.LevelLogic
{
    public class OpenFixedGiftLogic : GameLogic
    {
        /// <summary>
        /// Set by any of the three receive handlers; if several arrive, the last one overwrites the
        /// stored type and value.
        /// </summary>
        private bool _priceReceived;
        private bool _lotteryStarted;
        private bool _lotteryFinished;
        private bool _lotteryScreenEnded;

        private GameConstants.GiftPriceType _giftPriceType;
        private GameConstants.PlayerCharacter _characterPrice;
        private GameConstants.Level _levelPrice;
        private int _coinAmount;

        protected override void Initialize()
        {
            _lotteryStarted = false;
            _lotteryFinished = false;
            _lotteryScreenEnded = false;
            // The scene is marked initialized at once, without waiting for a frame.
            GameManager.Instance.SceneFinishedInitialization = true;
        }

        protected override void Deinitialize()
        {
        }

        [GameEvent(GameEvent.PassFixedGiftInfoCharacter)]
        public void ReceiveCharacterGift(GameConstants.PlayerCharacter character)
        {
            _giftPriceType = GameConstants.GiftPriceType.Character;
            _characterPrice = character;
            _priceReceived = true;
        }

        [GameEvent(GameEvent.PassFixedGiftInfoLevel)]
        public void ReceiveLevelGift(GameConstants.Level level)
        {
            _giftPriceType = GameConstants.GiftPriceType.Level;
            _levelPrice = level;
            _priceReceived = true;
        }

        [GameEvent(GameEvent.PassFixedGiftInfoCoin)]
        public void ReceiveCoinGift(int coinAmount)
        {
            _giftPriceType = GameConstants.GiftPriceType.Coin;
            _coinAmount = coinAmount;
            _priceReceived = true;
        }

        /// <summary>
        /// Applies the stored prize at most once; calls before a prize is received or after the
        /// first opening return without effect.
        /// </summary>
        public void OpenGift()
        {
            if (_lotteryStarted || !_priceReceived)
            {
                return;
            }

            _lotteryStarted = true;

            switch (_giftPriceType)
            {
                case GameConstants.GiftPriceType.Level:
                    PlayerPrefManager.Instance.UnlockNewLevel(_levelPrice);

                    TriggerGameEvent(GameEvent.RevealLevelGift, _levelPrice);
                    break;
                case GameConstants.GiftPriceType.Character:
                    PlayerPrefManager.Instance.UnlockNewCharacter(_characterPrice);

                    TriggerGameEvent(GameEvent.RevealCharacterGift, _characterPrice);
                    break;
                case GameConstants.GiftPriceType.Coin:
                    PlayerPrefManager.Instance.ChangeCoinAmountBy(_coinAmount);

                    TriggerGameEvent(GameEvent.RevealCoinGift, _coinAmount);
                    break;
            }
        }

        [GameEvent(GameEvent.OnGiftLotteryPriceLoaded)]
        public void OnGiftLotteryPriceLoaded()
        {
            TriggerGameEvent(GameEvent.StartOpenGiftAnimation, 2.0f);
        }

        [GameEvent(GameEvent.OnGiftLotteryFinished)]
        public void OnGiftLotteryFinished()
        {
            _lotteryFinished = true;
        }

        /// <summary>
        /// Acts at most once and only after OnGiftLotteryFinished: a character starts the default
        /// level with it, a level starts with SillyChicken, and coins return to the main menu.
        /// </summary>
        public void EndLotteryScreen()
        {
            if (!_lotteryFinished || _lotteryScreenEnded)
            {
                return;
            }

            _lotteryScreenEnded = true;

            if (_giftPriceType == GameConstants.GiftPriceType.Character)
            {
                GameManager.Instance.LoadGameplayLevel(
                    GameConstants.Level.DefaultLevel,
                    _characterPrice, true);
            }
            else if (_giftPriceType == GameConstants.GiftPriceType.Level)
            {
                GameManager.Instance.LoadGameplayLevel(
                    _levelPrice,
                    GameConstants.PlayerCharacter.SillyChicken, true);
            }
            else
            {
                GameManager.Instance.LoadLevel(
                    GameConstants.Level.MainMenu,
                    true);
            }
        }
    }
}
