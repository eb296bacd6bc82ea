/*
 * Drives Heyzap ads. Start initialises the SDK with publisherID, attaches display listeners, shows
 * an interstitial after three seconds and starts a timer that allows one more interstitial every
 * secondsToShowAds; the timer only sets a flag, and the ad appears at the next scene load.
 * Rewarded videos share one listener, so each Show method records a RewardType first, and the
 * listener raises the matching reward event when the video completes. Interstitial show and hide
 * are relayed as events, and every show attempt fetches the next ad.
 */
using UnityEngine;
using System.Collections;
using System;
using Heyzap;
using System.Collections.Generic;

public class HeyZapManager : ManagerPersistent<HeyZapManager> {

        public string publisherID = "YOUR_HEYZAP_PUBLISHER_ID";
        public string freeCoinsTag = "FreeCoins";
        public string continueRaceTag = "ContinueRace";
        public string freeBoosters = "FreeBoosters";

        public event Action evtShowInterstitial;
        public event Action evtHideInterstitial;

        public event Action evtFreeCoins;
        public event Action evtContinueRace;
        public event Action evtFreeBoosters;

        public event Action evtAdNotAvailable;


        /// <summary>
        /// 60 * 4 = 240 seconds between allowed interstitials.
        /// </summary>
        public float secondsToShowAds = 60.0f * 4.0f;

        public enum RewardType {
                FreeCoins,
                ContinueRace,
                FreeBoosters
        }

        /// <summary>
        /// Set by each rewarded Show method before the video plays; read by the incentivized
        /// listener to decide which reward event to fire.
        /// </summary>
        RewardType _rewardType = RewardType.FreeCoins;

        public List<string> tags;

        bool _showAds;

        void Start()
        {
                HeyzapAds.Start(publisherID, HeyzapAds.FLAG_NO_OPTIONS);

                InitCallbacks();

                StartCoroutine(ShowFirstAd(3));

                StartCoroutine(ShowAds());
        }

        /// <summary>
        /// Runs for the object's lifetime. The flag does not accumulate, so several elapsed periods
        /// without a scene load still yield only one ad.
        /// </summary>
        IEnumerator ShowAds()
        {
                while (true) {
                        yield return new WaitForSeconds(secondsToShowAds);

                        _showAds = true;
            Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa");
                }
        }

        IEnumerator ShowFirstAd(int v)
        {
                yield return new WaitForSeconds(v);

                ShowInterstitial();
        }

    /// <summary>
    /// If no rewarded video is ready, listeners get evtAdNotAvailable and no reward follows. Either
    /// way, the Fetch afterwards prepares a video for the next try.
    /// </summary>
    public void ShowFreeCoins() {
        _rewardType = RewardType.FreeCoins;

        if (HZIncentivizedAd.IsAvailable()) {
            HZIncentivizedAd.Show();
        } else {
            if (evtAdNotAvailable != null) {
                evtAdNotAvailable();
            }
        }

        HZIncentivizedAd.Fetch();
        TestRewardVideo();
    }

    public void ShowContinueRace() {
                _rewardType = RewardType.ContinueRace;

                if (HZIncentivizedAd.IsAvailable()) {
                        HZIncentivizedAd.Show();
                } else {
                        if (evtAdNotAvailable != null) {
                                evtAdNotAvailable();
                        }
                }

                HZIncentivizedAd.Fetch();
                TestRewardVideo();
        }

    public void ShowFreeBoosters() {
        _rewardType = RewardType.FreeBoosters;

        if (HZIncentivizedAd.IsAvailable()) {
            HZIncentivizedAd.Show();
        } else {
            if (evtAdNotAvailable != null) {
                evtAdNotAvailable();
            }
        }

        HZIncentivizedAd.Fetch();
        TestRewardVideo();
    }

    /// <summary>
    /// Skips entirely when ads are disabled in progress. Otherwise it shows an ad only if one is
    /// ready, then fetches the next.
    /// </summary>
    public void ShowInterstitial(int i = 0) {
        if (ManagerPersistent<DataManager>.Instance.Progress.adsAreDisabled) {
            return;
        }

        if (HZInterstitialAd.IsAvailable()) {
            HZInterstitialAd.Show();
        }
        HZInterstitialAd.Fetch();
    }

    /// <summary>
    /// Example: with the default 240 s, a scene load at 5 minutes clears the flag and shows one
    /// interstitial, and a load at 6 minutes shows none until the next period ends.
    /// </summary>
    void OnLevelWasLoaded(int level)
        {
        Debug.Log("ADs " + name);
                if (_showAds) {
                        _showAds = false;

            ShowInterstitial(1);
                }
        }

        void InitCallbacks()
        {
        HZInterstitialAd.AdDisplayListener listenerInterstitial = delegate (string adState, string adTag) {
            if (adState.Equals("show")) {
                if (evtShowInterstitial != null) {
                    evtShowInterstitial();
                }
            }

            if (adState.Equals("hide")) {
                if (evtHideInterstitial != null) {
                    evtHideInterstitial();
                }
            }
        };

        //Sets the InterstitialAd's listener
        HZInterstitialAd.SetDisplayListener(listenerInterstitial);

                //Creates a listener
        HZIncentivizedAd.AdDisplayListener listener = delegate (string adState, string adTag) {
            // Only a completed rewarded video pays out; other states are ignored. The reward is
            // picked from _rewardType at completion time, so calling another Show method before
            // this video finishes changes which reward is fired.
            if (adState.Equals("incentivized_result_complete")) {
                        if (_rewardType == RewardType.FreeCoins) {
                                if (evtFreeCoins != null) {
                                        evtFreeCoins();
                                }
                        }

                        if (_rewardType == RewardType.ContinueRace) {
                                if (evtContinueRace != null) {
                                        evtContinueRace();
                                }
                        }

                        if (_rewardType == RewardType.FreeBoosters) {
                                if (evtFreeBoosters != null) {
                                        evtFreeBoosters();
                                }
                        }
                }
            };

        //Sets the IncentivizedAd's listener
        HZIncentivizedAd.SetDisplayListener(listener);

        //Fetches ads
        HZInterstitialAd.Fetch();
        // Both ad types are fetched up front so the first show calls can find a ready ad.
        HZIncentivizedAd.Fetch();
        }

        void TestRewardVideo()
        {

        }
}
