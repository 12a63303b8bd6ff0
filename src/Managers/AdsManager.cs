/*
 * Rewarded-video manager. It starts the Heyzap SDK, survives scene loads, and turns SDK display
 * callbacks into game events. A completed rewarded ad raises OnAdsFinished; an incomplete one, or
 * a failed interstitial, raises OnAdsFailed. ScoreScreen handles these to grant or withdraw its
 * boost. Fetch, availability and show calls pass straight to the rewarded-ad API.
 */
using Heyzap;
using UnityEngine;

using GameEvent = Assets.Scripts.Attributes.GameEventAttribute;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic;

namespace Assets.Scripts.Managers
{
	public class AdsManager : GameLogic
	{
		private static AdsManager _instance;
		/// <summary>
		/// Found by searching the scene on first access; it stays null if no AdsManager exists.
		/// </summary>
		public static AdsManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = GameObject.FindObjectOfType<AdsManager>();
				}

				return _instance;
			}
		}

		public void FetchAds()
		{
			HZIncentivizedAd.Fetch();
		}

		public bool HasAdsToShow()
		{
			return HZIncentivizedAd.IsAvailable();
		}

		public void ShowAds()
		{
			HZIncentivizedAd.Show();
		}
       
		protected override void Initialize()
		{
            HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
			// Kept alive so the display listeners and the static instance stay valid in later
			// scenes.
			DontDestroyOnLoad(gameObject);

			HZIncentivizedAd.AdDisplayListener incentivizedListener = delegate (string adState, string adTag)
			{
				// Separate checks, but the two states cannot both match, so each callback raises
				// at most one event.
				if (adState.Equals("incentivized_result_complete"))
				{
					TriggerGameEvent(Assets.Scripts.Constants.GameEvent.OnAdsFinished);
				}

				if (adState.Equals("incentivized_result_incomplete"))
				{
					TriggerGameEvent(Assets.Scripts.Constants.GameEvent.OnAdsFailed);
				}
			};

			HZIncentivizedAd.SetDisplayListener(incentivizedListener);

			HZInterstitialAd.AdDisplayListener interstitalListener = delegate (string adState, string adTag)
			{
				if (adState.Equals("failed"))
				{
					TriggerGameEvent(Assets.Scripts.Constants.GameEvent.OnAdsFailed);
				}
			};

			HZInterstitialAd.SetDisplayListener(interstitalListener);
		}

		protected override void Deinitialize()
		{
		}
	}
}
