// Stand-in for the Google Mobile Ads plug-in (an ad service): an interstitial loads at once, and
// showing it logs the ad and closes it at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }
        public void Destroy() { loaded = false; }

        public void Show()
        {
            if (!loaded) return;
            Debug.Log("Interstitial ad shown: " + adUnitId);
            loaded = false;
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }
}
