// Stand-in for the Heyzap ad plug-in: interstitial and incentivized ads. Fetch makes one ad ready;
// Show plays it at once and uses it up ("show", then for an incentivized ad "incentivized_result_complete",
// then "hide"); Show with no ad ready reports "failed". Tags are "default".
namespace Heyzap
{
    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        static AdDisplayListener listener;
        static bool ready;

        public static void Reset()
        {
            listener = null;
            ready = false;
        }

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }

        public static void Fetch()
        {
            ready = true;
        }

        public static bool IsAvailable()
        {
            return ready;
        }

        public static void Show()
        {
            if (!ready)
            {
                listener?.Invoke("failed", "default");
                return;
            }
            ready = false;
            listener?.Invoke("show", "default");
            listener?.Invoke("hide", "default");
        }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        static AdDisplayListener listener;
        static bool ready;

        public static void Reset()
        {
            listener = null;
            ready = false;
        }

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }

        public static void Fetch()
        {
            ready = true;
        }

        public static bool IsAvailable()
        {
            return ready;
        }

        public static void Show()
        {
            if (!ready)
            {
                listener?.Invoke("failed", "default");
                return;
            }
            ready = false;
            listener?.Invoke("show", "default");
            listener?.Invoke("incentivized_result_complete", "default");
            listener?.Invoke("hide", "default");
        }
    }
}
