/*
 * Loads and reveals the prize of a gift lottery. Each reveal event, for a level, a character or a
 * coin amount, starts a coroutine that loads a prefab from Resources asynchronously, places it at
 * screen centre under the canvas at zero scale, writes a readable label into PriceText and fires
 * OnGiftLotteryPriceLoaded. A later SpawnGiftPrice event grows the label and the prize together,
 * turns the prize, waits, then fires OnGiftLotteryFinished. The load should complete before
 * SpawnGiftPrice arrives, because the animation works on whatever PriceGameObject holds at that
 * moment.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using System;
using System.Text.RegularExpressions;
using Assets.Scripts.GameScripts.GameLogic;

namespace Assets.Scripts.GameScripts.GameLogic.UI
{
    public class LotteryShowPriceLogic : GameLogic
    {
        #region constants
        /// <summary>
        /// The enum value's name is appended to these folders, so each Level or PlayerCharacter
        /// value needs a prefab of exactly that name.
        /// </summary>
        private const string LevelPriceImageFolderPath = "Prefabs/UI/GiftLottery/Prices/Levels/";
        private const string CharacterPriceImageFolderPath = "Prefabs/UI/GiftLottery/Prices/Characters/";
        private const string CoinPriceImageFolderPath = "Prefabs/UI/GiftLottery/Prices/Coins/";
        private const string LittleCoinPrefabName = "LittleCoin";
        private const string NormalCoinPrefabName = "NormalCoin";
        private const string LotsOfCoinPrefabName = "LotsOfCoin";
        private const float GiftReviewDelayTime = 0f;
        /// <summary>
        /// Matches the scale time and the animation starts together with this wait, so the finished
        /// event fires once the prize has fully grown.
        /// </summary>
        private const float WaitTimeAfterGiftReviewed = 2f;
        private const float PriceReviewAnimationScaleTime = 2f;
        private const float PriceReviewAnimationRotateTime = 2f;
        #endregion

        #region inspector_editable_member variables
        /// <summary>
        /// Overwritten by every load; the reveal animation targets whichever prize was instantiated
        /// last.
        /// </summary>
        public GameObject PriceGameObject;
        public GameObject CanvasGameObject;
        public Text PriceText;
        #endregion

        #region public auto member variables
        #endregion

        #region private member variables
        #endregion

        public LotteryShowPriceLogic()
        {
        }

        [GameEvent(GameEvent.RevealLevelGift)]
        public void ReviewLevelGift(GameConstants.Level level)
        {
            StartCoroutine(LoadLevelGift(level));
        }

        private IEnumerator LoadLevelGift(GameConstants.Level level)
        {
            // A level value named Abc loads the resource at LevelPriceImageFolderPath followed by
            // Abc.
            ResourceRequest async = Resources.LoadAsync(LevelPriceImageFolderPath + level);
            yield return async;
            PriceGameObject = Instantiate(async.asset as GameObject, ScaleConstant.CenterScreenCoordinate, Quaternion.identity);
			// With worldPositionStays false, the centre coordinate given to Instantiate becomes
			// the local position under the canvas.
			PriceGameObject.transform.SetParent(CanvasGameObject.transform, false);
			// Zero scale keeps the prize invisible until the reveal animation scales it to one.
			PriceGameObject.transform.localScale = Vector3.zero;

            // A newly parented object is the canvas's last child; moving it back one index draws
            // it behind the child that was previously last.
            PriceGameObject.transform.SetSiblingIndex(PriceGameObject.transform.GetSiblingIndex() - 1);
            // Inserts a space at each lower-to-upper case boundary, so a value named AbcDef is
            // shown as Abc Def.
            PriceText.text = Regex.Replace(level.ToString(), "([a-z])([A-Z])", "$1 $2");
            TriggerGameEvent(GameEvent.OnGiftLotteryPriceLoaded);
        }

        [GameEvent(GameEvent.RevealCharacterGift)]
        public void ReviewCharacterGift(GameConstants.PlayerCharacter character)
        {
            StartCoroutine(LoadCharacterGift(character));
        }

        private IEnumerator LoadCharacterGift(GameConstants.PlayerCharacter character)
        {
            ResourceRequest async = Resources.LoadAsync(CharacterPriceImageFolderPath + character);
            yield return async;
            PriceGameObject = Instantiate(async.asset as GameObject, ScaleConstant.CenterScreenCoordinate, Quaternion.identity);
			PriceGameObject.transform.SetParent(CanvasGameObject.transform, false);
			PriceGameObject.transform.localScale = Vector3.zero;
            PriceGameObject.transform.SetSiblingIndex(PriceGameObject.transform.GetSiblingIndex() - 1);

            PriceText.text = Regex.Replace(character.ToString(), "([a-z])([A-Z])", "$1 $2");
            // Splits runs of capitals as well; matches don't overlap, so RobotXY becomes Robot X
            // Y, but ABC becomes only A BC.
            PriceText.text = Regex.Replace(PriceText.text, "([A-Z])([A-Z])", "$1 $2");

            TriggerGameEvent(GameEvent.OnGiftLotteryPriceLoaded);
        }

        [GameEvent(GameEvent.RevealCoinGift)]
        public void ReviewFreeGift(int coinAmount)
        {
            StartCoroutine(LoadCoinGift(coinAmount));
        }

        private IEnumerator LoadCoinGift(int coinAmount)
        {
            // Below 50 picks LittleCoin, 50 to 79 NormalCoin, and 80 or more LotsOfCoin; for
            // example 50 gives NormalCoin and 80 gives LotsOfCoin.
            string coinPrefabPath = CoinPriceImageFolderPath + 
                (coinAmount < 80 ? 
                 (coinAmount < 50 ? 
                  LittleCoinPrefabName : NormalCoinPrefabName) : LotsOfCoinPrefabName);

            ResourceRequest async = Resources.LoadAsync(coinPrefabPath);
            yield return async;
            PriceGameObject = Instantiate(async.asset as GameObject, ScaleConstant.CenterScreenCoordinate, Quaternion.identity);
			PriceGameObject.transform.SetParent(CanvasGameObject.transform, false);
			PriceGameObject.transform.localScale = Vector3.zero;
            PriceGameObject.transform.SetSiblingIndex(PriceGameObject.transform.GetSiblingIndex() - 1);

            // For example, 30 is shown as "30 Coins".
            PriceText.text = coinAmount + " Coins";

            TriggerGameEvent(GameEvent.OnGiftLotteryPriceLoaded);
        }

        [GameEvent(GameEvent.SpawnGiftPrice)]
        public void SpawnAndReviewPrice()
        {
            StartCoroutine(SpawnAndReviewPriceCoroutine());
        }

        private IEnumerator SpawnAndReviewPriceCoroutine()
        {
            yield return new WaitForSeconds(GiftReviewDelayTime);
            PlayPriceReviewAnimation(PriceGameObject);
            yield return new WaitForSeconds(WaitTimeAfterGiftReviewed);
            TriggerGameEvent(GameEvent.OnGiftLotteryFinished);
        }

        private void PlayPriceReviewAnimation(GameObject price)
        {
            // The label and the prize scale linearly from zero to full size over the same two
            // seconds, while the prize also turns by a Y amount of 10 over the rotate time.
            iTweenExtensions.ScaleTo(PriceText.gameObject, new Vector3(1f, 1f, 1f), PriceReviewAnimationScaleTime, 0f, EaseType.linear);
            iTweenExtensions.ScaleTo(price, new Vector3(1f, 1f, 1f), PriceReviewAnimationScaleTime, 0f, EaseType.linear);
            iTweenExtensions.RotateBy(price, new Vector3(0f, 10f, 0f), PriceReviewAnimationRotateTime, 0f, EaseType.linear);
        }

        #region overriden abstract GameLogic functions
        protected override void Initialize()
        {
            // Hides the label at start-up so that it only appears through the reveal animation.
            PriceText.transform.localScale = Vector3.zero;
        }

        protected override void Deinitialize()
        {

        }
        #endregion

        #region public member functions
        #endregion

        #region private member functions
        #endregion

    }
}
