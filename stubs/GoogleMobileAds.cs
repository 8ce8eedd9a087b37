// Stands in for the Google Mobile Ads API (GoogleMobileAds.Api): a banner and an interstitial kept as state; each
// change reports a device line.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    // A loaded banner shows until hidden.
    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
        public bool Shown { get; private set; }
        public void LoadAd(AdRequest request) { Show(); }

        public void Show()
        {
            if (!Shown)
                Engine.Device("banner shown");
            Shown = true;
        }

        public void Hide()
        {
            if (Shown)
                Engine.Device("banner hidden");
            Shown = false;
        }
    }

    public class InterstitialAd
    {
        bool loaded;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (loaded)
                Engine.Device("interstitial shown");
            loaded = false;
        }
    }
}
