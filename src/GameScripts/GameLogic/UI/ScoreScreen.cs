/*
 * Runs the end-of-run screen. ShowScoreScreen, raised as a game event, shows the run's score and
 * adds it to the saved gift progress, applying either a one-time boost or an ad boost. It saves
 * the new total and starts a coroutine that fills the slider toward it. If the bar reaches the
 * limit, the gift button unlocks. Otherwise a positive ad boost shows the ad button, and the
 * ad-finished event saves the boosted total and animates the bar on to it. Shared flags ignore
 * repeated taps and block leaving while an ad is playing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Constants;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;

using GameEvent = Assets.Scripts.Attributes.GameEventAttribute;

namespace Assets.Scripts.GameScripts.GameLogic.UI
{
	public class ScoreScreen : GameLogic
	{
		/// <summary>
		/// Progress is shown as a fraction of this limit, so a saved score of 250 puts the slider
		/// at 0.25.
		/// </summary>
		public const int RewardGiftScoreLimit = 1000;        // reward limit
		/// <summary>
		/// Measured in DateTime ticks of 100 nanoseconds, so 54,000,000,000 ticks is 5,400 seconds.
		/// </summary>
		private const long RewardBoostInterval = 54000000000L;   // = 90 minutes

		public AudioClip ButtonPressedSound;
		public AudioClip ButtonReleasedSound;
		public GameObject NormalScoreCanvasGameObject;
		public Text NormalScoreText;
		public Text NewRecordText;
		public Button GiftButton;
		public Slider RewardSlider;
		public Slider RewardBoostSlider;
		public Image RewardSliderHandle;
		public GameObject AdsButton;

		/// <summary>
		/// One-shot guard: once the gift, menu or retry action starts, later taps on any of them
		/// are ignored.
		/// </summary>
		private bool _actionTaken;
		private bool _enoughGift;

		public AudioClip ScoreUpSoundEffect;
		public AudioClip NewRecordSoundEffect;
		public AudioClip NormalScoreSoundEffect;
		public AudioClip GiftBoxButtonPopSoundEffect;

		/// <summary>
		/// Set while a rewarded ad is showing; it blocks the menu and retry buttons and repeated ad
		/// requests.
		/// </summary>
		private bool _watchingAd;
		/// <summary>
		/// The saved target before any ad boost, kept so the second fill animation knows where to
		/// continue to.
		/// </summary>
		private float _originalTargetScore;
		/// <summary>
		/// Extra progress offered for watching an ad; zero means no ad button is shown.
		/// </summary>
		private float _boostScore;


		// ------------ Action Event ------------

		public void PlayButtonPressedSound()
		{
			AudioSource.PlayClipAtPoint(ButtonPressedSound, Camera.main.transform.position);
		}

		public void PlayButtonReleasedSound()
		{
			AudioSource.PlayClipAtPoint(ButtonReleasedSound, Camera.main.transform.position);
		}

		private void PlayShowMostScoreSoundEffect(AudioClip clip)
		{
			AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position);
		}

		// ------------ Base Method Region ------------

		protected override void Initialize()
		{
			NormalScoreCanvasGameObject.GetComponent<Canvas>().sortingLayerName = SortingLayerConstants.SortingLayerNames.ScoreScreenUI;
			NormalScoreCanvasGameObject.GetComponent<Canvas>().sortingOrder = (int)SortingLayerConstants.SortingOrder.ScoreScreenUI;
		}

		protected override void Deinitialize()
		{
		}
		// ------------ Action Event ------------
		public void WatchAd()
		{
			// Hides the button first so a second tap cannot request another ad before the result
			// event arrives.
			if (_watchingAd == false)
			{
				AdsButton.SetActive(false);
				_watchingAd = true;
				AdsManager.Instance.ShowAds();
			}
		}

		// ------------ Game Event ------------

		[GameEvent(Assets.Scripts.Constants.GameEvent.ShowScoreScreen)]
		public void ShowScoreScreen(int score, bool newRecord)
		{
			_watchingAd = false;

			// notify the player that the score has exceed the record
			if (newRecord && GameplayLevelManager.Instance.Level != GameConstants.Level.TutorialLevel)
			{
				NewRecordText.gameObject.SetActive(true);
				PlayShowMostScoreSoundEffect(NewRecordSoundEffect);
			}
			else
			{
				NewRecordText.gameObject.SetActive(false);
				PlayShowMostScoreSoundEffect(NormalScoreSoundEffect);
			}

			NormalScoreCanvasGameObject.SetActive(true);

			// get reward score
			var rewardScore = PlayerPrefManager.Instance.GetCurrentRewardScore();
			// The slider starts from the progress saved by earlier runs.
			RewardSlider.value = rewardScore / (float)RewardGiftScoreLimit;

			// A run adds between 50 and 1000. For example, saved 300 plus score 20 gives 350, and
			// score 2000 gives 1300, which is clamped to 1000 below.
			var targetScore = rewardScore + Mathf.Clamp(score, 50, RewardGiftScoreLimit);

			// add boost scores
			_boostScore = 0;
			// Only one branch of this chain runs per call. The very first call sets the target to
			// 800, whatever the score.
			if (PlayerPrefManager.Instance.GetFirstRewardBoostUsed() == false)
			{
				targetScore = 800;
				PlayerPrefManager.Instance.SetFirstRewardBoostUsed();
			}
			else if (PlayerPrefManager.Instance.GetSecondRewardBoostUsed() == false && rewardScore + score <= 500) // bring under 500 to third mini game
			{
				// For example, saved 200 and score 150 give 350 + 500 = 850.
				targetScore += 500;
				PlayerPrefManager.Instance.SetSecondRewardBoostUsed();
			}
			else if (PlayerPrefManager.Instance.GetSecondRewardBoostUsed() == false) // middle boost, too low score
			{
				// Fills the bar outright without marking the second boost used, so this branch can
				// run on later calls too.
				targetScore = RewardGiftScoreLimit;
			}
			else if (PlayerPrefManager.Instance.GetSecondRewardBoostUsed() && PlayerPrefManager.Instance.GetThirdRewardBoostUsed() == false) // final boost
			{
				// This boost is paid only through the ad. A score of 100 offers 450.
				_boostScore = (int)(score * 2f + 250f);
				PlayerPrefManager.Instance.SetThirdRewardBoostUsed();
			}
			else if (DateTime.Now.Ticks - PlayerPrefManager.Instance.GetLastPlayTime() >= RewardBoostInterval)
			{
				targetScore += 200;
				_boostScore = 250;
			}
			else
			{
				// A score of 30 offers 100, 100 offers 200, and 300 is capped at 400.
				_boostScore = (int)Mathf.Clamp(score * 2f, 100, 400);
			}

			// score can't be > 1000
			targetScore = Mathf.Clamp(targetScore, 0, RewardGiftScoreLimit);

			_originalTargetScore = targetScore;
			// Saved before the animation starts, so leaving early keeps the progress.
			PlayerPrefManager.Instance.SetCurrentRewardScore(targetScore);
			// turn off interact button
			GiftButton.interactable = false;

			// check enough score to get gifts
			_enoughGift = targetScore >= RewardGiftScoreLimit;

			NormalScoreText.text = score + "M";
			RewardSliderHandle.enabled = true;

			// start the animation
			StartCoroutine(UpdateRewardScore(score, targetScore));
		}

		private IEnumerator UpdateRewardScore(float lastScore, float targetScore)
		{
			yield return new WaitForSeconds(1f);

			int soundFlag = 0;
			// Adds 0.25 of the bar per second, so an empty-to-full fill takes about four seconds.
			while (RewardSlider.value < targetScore / RewardGiftScoreLimit)
			{
				// Stops if the scene's UI was destroyed, for example after DestroyImmediate in
				// BackToMainMenu or RetryLevel.
				if (NormalScoreText == null || RewardSlider == null)
				{
					yield break;
				}

				if (RewardSlider.value < targetScore / RewardGiftScoreLimit)
				{
					RewardSlider.value += Time.deltaTime * 0.25f;
				}

				// score sound effect
				if (soundFlag == 0)
				{
					PlayShowMostScoreSoundEffect(ScoreUpSoundEffect);
				}
				soundFlag = (soundFlag + 1) % 2;

				yield return new WaitForSeconds(Time.deltaTime);
			}

			// got a gift box
			if (_enoughGift)
			{
				PlayShowMostScoreSoundEffect(GiftBoxButtonPopSoundEffect);
				RewardSliderHandle.enabled = false;
				GiftButton.GetComponent<Animator>().SetBool("shake", true);
				GiftButton.interactable = true;
			}
			// show boost buttons
			else if (_boostScore > 0 && AdsManager.Instance.HasAdsToShow())
			{
				// Keeps target plus boost within 1000. For example, target 900 with boost 250
				// gives 100.
				_boostScore = Mathf.Clamp(_boostScore, 0, RewardGiftScoreLimit - targetScore);

				AdsButton.SetActive(true);
				// Previews on the second slider where the bar would end after the ad.
				RewardBoostSlider.value = (targetScore + _boostScore) / RewardGiftScoreLimit;
			}
		}

		[GameEvent(Assets.Scripts.Constants.GameEvent.OnAdsFinished)]
		public void AdsReward()
		{
			// The OnAdsFinished event from AdsManager lands here. It hides the preview, then
			// animates on to the boosted total.
			_watchingAd = false;
			AdsButton.SetActive(false);
			RewardBoostSlider.value = 0;
			PlayerPrefManager.Instance.SetCurrentRewardScore((int)(_originalTargetScore + _boostScore));

			StartCoroutine(UpdateTargetScoreAgainHelper());
		}

		[GameEvent(Assets.Scripts.Constants.GameEvent.OnAdsFailed)]
		public void OnAdsFailed()
		{
			// Both an incomplete rewarded ad and a failed interstitial land here; the boost
			// preview is withdrawn.
			_watchingAd = false;
			AdsButton.SetActive(false);
			RewardBoostSlider.value = 0;
		}

		private IEnumerator UpdateTargetScoreAgainHelper()
		{
			yield return new WaitForSeconds(1f);

			int soundFlag = 0;

			// Continues from wherever the first animation left the slider up to the original
			// target plus the boost.
			while (RewardSlider.value < (_originalTargetScore + _boostScore) / RewardGiftScoreLimit)
			{
				if (NormalScoreText == null || RewardSlider == null)
				{
					yield break;
				}

				if (soundFlag == 0)
				{
					PlayShowMostScoreSoundEffect(ScoreUpSoundEffect);
				}

				// Toggles so the tick sound plays on every second step.
				soundFlag = (soundFlag + 1) % 2;

				RewardSlider.value += Time.deltaTime * 0.25f;

				yield return new WaitForSeconds(Time.deltaTime);
			}

			// Recomputed because the boost may now reach the gift limit.
			_enoughGift = (_originalTargetScore + _boostScore) >= RewardGiftScoreLimit;

			// if got gift box, can open
			if (_enoughGift)
			{
				RewardSliderHandle.enabled = false;
				GiftButton.GetComponent<Animator>().SetBool("shake", true);
				GiftButton.interactable = true;
			}
		}

		public void OpenFreeGift()
		{
			if (_actionTaken)
			{
				return;
			}

			_actionTaken = true;
			// Progress resets to zero once a gift is claimed, before the lottery level loads.
			PlayerPrefManager.Instance.SetCurrentRewardScore(0);
			PlayerPrefManager.Instance.IncrementCurrentFreeGiftNumber();
            GameManager.Instance.LoadLevel(GameConstants.Level.FreeGiftLottery, true);
		}

		public void BackToMainMenu()
		{
			// Ignored while an ad plays so the ad result event still finds this screen.
			if (_watchingAd || _actionTaken)
			{
				return;
			}

			_actionTaken = true;
			GameManager.Instance.LoadLevel(GameConstants.Level.MainMenu, true);
			// Destroys the canvas immediately, which also ends the fill coroutines through their
			// null checks.
			DestroyImmediate(NormalScoreCanvasGameObject);
		}

		public void RetryLevel()
		{
			if (_watchingAd || _actionTaken)
			{
				return;
			}

			_actionTaken = true;
            GameManager.Instance.LoadGameplayLevel(GameplayLevelManager.Instance.Level, GameplayLevelManager.Instance.PlayerCharacter, true);
			DestroyImmediate(NormalScoreCanvasGameObject);
		}
	}
}
