/*
 * Exposes social login flags and like, share and rate actions on a scene singleton found through
 * FindObjectOfType. All three login properties report false, and every action method has an empty
 * body. Initialize keeps the object alive across scene loads, and Deinitialize does nothing.
 */
using Assets.Scripts.GameScripts.GameLogic;
using UnityEngine;

namespace Assets.Scripts.Managers
{
	public class SocialManager : GameLogic
	{
		public const string FacebookPageId = "YOUR_FACEBOOK_PAGE_ID";
		public const string TwitterPageId = "YOUR_TWITTER_PAGE_ID";
		public const string GooglePlusPageId = "YOUR_GOOGLE_PLUS_PAGE_ID";
		private static SocialManager _instance;

		public bool FacebookLoggedIn
		{
			get
			{
				return false;
			}
		}

		public bool TwitterLoggedIn
		{
			get
			{
				return false;
			}
		}

		public bool GoogleLoggedIn
		{
			get
			{
				return false;
			}
		}

		public static SocialManager Instance
		{
			get
			{
				// Searches the scene on each access until a SocialManager is found and then caches
				// it; before that, the getter returns null.
				if (_instance == null)
				{
					_instance = FindObjectOfType<SocialManager>();
				}

				return _instance;
			}
		}

		public void FacebookLike()
		{
		}

		public void TwitterLike()
		{
		}

		public void GooglePlusLike()
		{
		}

		public void FacebookFeedShare()
		{
		}

		public void TwitterFeedShare()
		{
		}

		public void GooglePlusFeedShare()
		{
		}

		public void RateApp()
		{
		}

		protected override void Initialize()
		{
			DontDestroyOnLoad(gameObject);
		}

		protected override void Deinitialize()
		{

		}
	}
}
