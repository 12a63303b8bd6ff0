/* Plain stand-in for the Heyzap ads SDK, no ad service behind it: Fetch makes a rewarded ad available, Show "plays" it at once
   and reports the result to the display listener. Interstitials are never shown. */
namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        public static void Start(string publisherId, int options)
        {
        }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        private static AdDisplayListener _listener;
        private static bool _available;

        public static void Fetch()
        {
            _available = true;
        }

        public static bool IsAvailable()
        {
            return _available;
        }

        public static void Show()
        {
            string state = _available ? "incentivized_result_complete" : "incentivized_result_incomplete";
            _available = false;
            _listener?.Invoke(state, "");
        }

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            _listener = listener;
        }
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        /* Interstitials are never shown, so the listener is never called. */
        public static void SetDisplayListener(AdDisplayListener listener)
        {
        }
    }
}
