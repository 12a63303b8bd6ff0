/*
 * Runs a paid gift draw that picks one prize, applies it to saved player data and drives the
 * reveal screen through game events. StartGiftLottery asks GenerateGiftLotteryPrice for a prize
 * type (from GetPriceType) and then a concrete level, character or coin amount. It unlocks or
 * credits that prize through PlayerPrefManager, logs an analytics event and fires the matching
 * Reveal event. OnGiftLotteryPriceLoaded then starts the opening animation, and
 * OnGiftLotteryFinished marks the draw complete, which EndLotteryScreen needs before it loads the
 * next scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameScripts.GameLogic.LevelLogic
{
    public class GiftLotteryLogic : GameLogic
    {
        /// <summary>
        /// Coins given when no locked level and no eligible character remain; also sent as the
        /// analytics quantity.
        /// </summary>
        private const int CoinPriceAmount = 100;
        /// <summary>
        /// Passed to UtilityFunctions.RollChance in GetPriceType to decide whether a level is
        /// offered ahead of a character.
        /// </summary>
        private const float LevelPriceChance = 0.2f;

        /// <summary>
        /// One inspector-set prize group: its characters can be won only once every character in
        /// PrerequisiteCharacteres is unlocked.
        /// </summary>
        [Serializable]
        public class CharacterPriceInfo
        {
            public List<GameConstants.PlayerCharacter> PrerequisiteCharacteres;
            public List<GameConstants.PlayerCharacter> CharacterPrices;

            /// <summary>
            /// True when the prerequisites are met and at least one listed prize is still locked; a
            /// null or empty prerequisite list counts as met. Example: prerequisites {A}, prizes
            /// {B, C}, unlocked {A, B} gives true because C is locked, while unlocked {B} gives
            /// false because A is missing.
            /// </summary>
            public bool HasValidPrice(List<GameConstants.PlayerCharacter> unlockedCharacters)
            {
                if (PrerequisiteCharacteres == null || PrerequisiteCharacteres.Count == 0)
                {
                    return CharacterPrices.Any(c => !unlockedCharacters.Contains(c));
                }

                return !PrerequisiteCharacteres.Except(unlockedCharacters).Any() &&
                    CharacterPrices.Any(c => !unlockedCharacters.Contains(c));
            }

            /// <summary>
            /// Picks uniformly among this group's still-locked prizes (Random.Range excludes its
            /// int upper bound); callers must check HasValidPrice first, since an empty choice list
            /// leaves no index to read.
            /// </summary>
            public GameConstants.PlayerCharacter GetCharacterPrice(List<GameConstants.PlayerCharacter> unlockedCharacters)
            {
                var choices = CharacterPrices.Where(c => !unlockedCharacters.Contains(c)).ToList();

                return choices[UnityEngine.Random.Range(0, choices.Count)];
            }
        }

        /// <summary>
        /// Latches: started blocks a second draw, finished gates EndLotteryScreen, and screen-ended
        /// blocks a second scene load.
        /// </summary>
        private bool _lotteryStarted;
        private bool _lotteryFinished;
        private bool _lotteryScreenEnded;

        /// <summary>
        /// Set only for a coin prize, which GetPriceType returns only when no level or character is
        /// left to win.
        /// </summary>
        private bool _ranOutOfGift;

        /// <summary>
        /// Prize kept for EndLotteryScreen; only the field matching _giftPriceType is meaningful.
        /// </summary>
        private GameConstants.GiftPriceType _giftPriceType;
        private GameConstants.PlayerCharacter _characterPrice;
        private GameConstants.Level _levelPrice;

        public Text RunOutOfGiftText;

        public List<CharacterPriceInfo> CharacterPriceInfos;
        public List<GameConstants.Level> Levels; 

        protected override void Initialize()
        {
            RunOutOfGiftText.text = string.Empty;

            _lotteryStarted = false;
            _lotteryFinished = false;
            _lotteryScreenEnded = false;

            StartCoroutine(FinishLoadingScreen());
        }

        private IEnumerator FinishLoadingScreen()
        {
            // Waits for the end of the frame before GameManager is told the scene is initialized.
            yield return new WaitForEndOfFrame();
            GameManager.Instance.SceneFinishedInitialization = true;
        }

        protected override void Deinitialize()
        {
            
        }

        public void StartGiftLottery()
        {
            if (_lotteryStarted)
            {
                return;
            }

            _lotteryStarted = true;

            // The prize is generated before OpenNonFreeGift is called, so GetPriceType reads the
            // opened-gift count as it stood before this call.
            var pricingInfo = GenerateGiftLotteryPrice();

            PlayerPrefManager.Instance.OpenNonFreeGift();

            switch (pricingInfo.PriceType)
            {
                case GameConstants.GiftPriceType.Level:
                    AnalyticsManager.Instance.TrackEvent("openegg",
                        new Dictionary<string, object>
                    {
                        { "giftype", pricingInfo.PriceType.ToString() },
                        { "content", pricingInfo.Level.ToString() },
                        { "quantity", 1 }
                    });

                    _giftPriceType = GameConstants.GiftPriceType.Level;
                    _levelPrice = pricingInfo.Level;

                    PlayerPrefManager.Instance.UnlockNewLevel(pricingInfo.Level);

                    TriggerGameEvent(GameEvent.RevealLevelGift, pricingInfo.Level);
                    break;
                case GameConstants.GiftPriceType.Character:
                    AnalyticsManager.Instance.TrackEvent("openegg",
                        new Dictionary<string, object>
                    {
                        { "giftype", pricingInfo.PriceType.ToString() },
                        { "content", pricingInfo.Character.ToString() },
                        { "quantity", 1 }
                    });

                    _giftPriceType = GameConstants.GiftPriceType.Character;
                    _characterPrice = pricingInfo.Character;

                    PlayerPrefManager.Instance.UnlockNewCharacter(pricingInfo.Character);

                    TriggerGameEvent(GameEvent.RevealCharacterGift, pricingInfo.Character);
                    break;
                case GameConstants.GiftPriceType.Coin:
                    AnalyticsManager.Instance.TrackEvent("openegg",
                        new Dictionary<string, object>
                    {
                        { "giftype", pricingInfo.PriceType.ToString() },
                        { "content", "coin" },
                        { "quantity", pricingInfo.CoinAmount }
                    });

                    // Reaching the coin case means everything is already unlocked, so this flag
                    // later switches on the run-out message.
                    _ranOutOfGift = true;
                    _giftPriceType = GameConstants.GiftPriceType.Coin;

                    PlayerPrefManager.Instance.ChangeCoinAmountBy(pricingInfo.CoinAmount);

                    TriggerGameEvent(GameEvent.RevealCoinGift, pricingInfo.CoinAmount);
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
            if (_ranOutOfGift)
            {
                RunOutOfGiftText.text = "You Have Unlocked EVERYTHING!\n(For NOW) XD";
            }

            _lotteryFinished = true;
        }

        /// <summary>
        /// Acts at most once and only after OnGiftLotteryFinished: a won character starts the
        /// default level with it, a won level starts with SillyChicken, and coins return to the
        /// main menu.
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

        /// <summary>
        /// Result of a draw; only the field matching PriceType is filled, the others keep default
        /// values.
        /// </summary>
        public struct GiftLotteryPriceInfo
        {
            public GameConstants.GiftPriceType PriceType;
            public GameConstants.PlayerCharacter Character;
            public GameConstants.Level Level;
            public int CoinAmount;
        }

        /// <summary>
        /// Any type other than Character or Level falls through to the fixed coin prize.
        /// </summary>
        private GiftLotteryPriceInfo GenerateGiftLotteryPrice()
        {
            var priceType = GetPriceType();

            switch (priceType)
            {
                case GameConstants.GiftPriceType.Character:
                    return new GiftLotteryPriceInfo
                    {
                        PriceType = GameConstants.GiftPriceType.Character,
                        Character = GetCharacterPrize()
                    };
                case GameConstants.GiftPriceType.Level:
                    return new GiftLotteryPriceInfo
                    {
                        PriceType = GameConstants.GiftPriceType.Level,
                        Level = GetLevelPrize()
                    };
            }

            return new GiftLotteryPriceInfo
                   {
                       PriceType = GameConstants.GiftPriceType.Coin,
                       CoinAmount = CoinPriceAmount
                   };
        }

        /// <summary>
        /// Two-stage draw: a uniform pick among eligible groups, then among that group's locked
        /// prizes. So a character alone in its group, or listed in several groups, comes up more
        /// often than one sharing a large group.
        /// </summary>
        private GameConstants.PlayerCharacter GetCharacterPrize()
        {
            var availableCharacterInfos = CharacterPriceInfos
                .Where(info => info.HasValidPrice(PlayerPrefManager.Instance.GetUnlockedCharacters()))
                .ToList();

            return availableCharacterInfos[UnityEngine.Random.Range(0, availableCharacterInfos.Count)]
                .GetCharacterPrice(PlayerPrefManager.Instance.GetUnlockedCharacters());
        }

        /// <summary>
        /// Uniform pick among configured levels not yet unlocked; reached only after
        /// HasValidLevelPrice found one.
        /// </summary>
        private GameConstants.Level GetLevelPrize()
        {
            var availableLevels =
                Levels.Where(l => !PlayerPrefManager.Instance.GetUnlockedLevels().Contains(l)).ToList();

            return availableLevels[UnityEngine.Random.Range(0, availableLevels.Count())];
        }

        /// <summary>
        /// Preference order: an early level, then a character, then any locked level, then coins.
        /// The early level needs the count to be exactly 1 or the roll to succeed, a locked level
        /// to exist, and the count to be above zero. Example: count 1 with a locked level gives
        /// Level, while count 0 never takes the early branch, so an eligible character wins first.
        /// </summary>
        private GameConstants.GiftPriceType GetPriceType()
        {
            var nonFreeGiftOpenTime = PlayerPrefManager.Instance.GetTotalNonFreeGiftOpenedNumber();

            if ((nonFreeGiftOpenTime == 1 || UtilityFunctions.RollChance(LevelPriceChance)) &&
                HasValidLevelPrice())
            {
                if (nonFreeGiftOpenTime > 0)
                {
                    return GameConstants.GiftPriceType.Level;
                }
            }

            if (HasValidCharacterPrice())
            {
                return GameConstants.GiftPriceType.Character;
            }

            if (HasValidLevelPrice())
            {
                return GameConstants.GiftPriceType.Level;
            }

            return GameConstants.GiftPriceType.Coin;
        }

        private bool HasValidLevelPrice()
        {
            return Levels.Any(l => !PlayerPrefManager.Instance.GetUnlockedLevels().Contains(l));
        }

        private bool HasValidCharacterPrice()
        {
            return CharacterPriceInfos.Any(
                info => info.HasValidPrice(PlayerPrefManager.Instance.GetUnlockedCharacters()));
        }
    }
}
