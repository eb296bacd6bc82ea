// Stand-in for the Heyzap ad plug-in: interstitial and incentivized ads. Fetch makes one ad ready;
// Show plays it at once and uses it up ("show", then for an incentivized ad "incentivized_result_complete",
// then "hide"); Show with no ad ready reports "failed". Tags are "default".
using System;

namespace Heyzap
{
    internal sealed class AdSlot
    {
        internal Action<string, string> listener;
        internal bool ready;
        readonly bool _incentivized;

        internal AdSlot(bool incentivized) { _incentivized = incentivized; }

        internal void Show()
        {
            if (!ready)
            {
                listener?.Invoke("failed", "default");
                return;
            }
            ready = false;
            listener?.Invoke("show", "default");
            if (_incentivized)
                listener?.Invoke("incentivized_result_complete", "default");
            listener?.Invoke("hide", "default");
        }
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string state, string tag);
        static readonly AdSlot slot = new AdSlot(false);

        public static void Reset() { slot.listener = null; slot.ready = false; }
        public static void SetDisplayListener(AdDisplayListener l) { slot.listener = l == null ? null : new Action<string, string>(l); }
        public static void Fetch() { slot.ready = true; }
        public static bool IsAvailable() { return slot.ready; }
        public static void Show() { slot.Show(); }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);
        static readonly AdSlot slot = new AdSlot(true);

        public static void Reset() { slot.listener = null; slot.ready = false; }
        public static void SetDisplayListener(AdDisplayListener l) { slot.listener = l == null ? null : new Action<string, string>(l); }
        public static void Fetch() { slot.ready = true; }
        public static bool IsAvailable() { return slot.ready; }
        public static void Show() { slot.Show(); }
    }
}
