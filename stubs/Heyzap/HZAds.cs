// Stand-in for the Heyzap ad plug-in: interstitial and incentivized ads. Fetch starts loading one ad,
// which is ready 2 seconds later, counted in the engine's unscaled time (so it goes on during a pause);
// a fetch while one is loading or ready changes nothing. Show plays a ready ad at once and uses it up
// ("show", then for an incentivized ad "incentivized_result_complete", then "hide"); Show with no ad
// ready reports "failed". Tags are "default".
using System;
using UnityEngine;

namespace Heyzap
{
    internal sealed class AdSlot
    {
        const double LoadSeconds = 2;

        internal Action<string, string> listener;
        // When the fetched ad has loaded, in unscaled seconds; below 0 when none is fetched.
        double _readyAt = -1;
        readonly bool _incentivized;

        internal AdSlot(bool incentivized) { _incentivized = incentivized; }

        internal void Reset() { listener = null; _readyAt = -1; }

        internal void Fetch()
        {
            if (_readyAt < 0)
                _readyAt = Time.exactUnscaledTime + LoadSeconds;
        }

        internal bool Ready { get { return _readyAt >= 0 && Time.exactUnscaledTime >= _readyAt - 1e-6; } }

        internal void Show()
        {
            if (!Ready)
            {
                listener?.Invoke("failed", "default");
                return;
            }
            _readyAt = -1;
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

        public static void Reset() { slot.Reset(); }
        public static void SetDisplayListener(AdDisplayListener l) { slot.listener = l == null ? null : new Action<string, string>(l); }
        public static void Fetch() { slot.Fetch(); }
        public static bool IsAvailable() { return slot.Ready; }
        public static void Show() { slot.Show(); }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);
        static readonly AdSlot slot = new AdSlot(true);

        public static void Reset() { slot.Reset(); }
        public static void SetDisplayListener(AdDisplayListener l) { slot.listener = l == null ? null : new Action<string, string>(l); }
        public static void Fetch() { slot.Fetch(); }
        public static bool IsAvailable() { return slot.Ready; }
        public static void Show() { slot.Show(); }
    }
}
