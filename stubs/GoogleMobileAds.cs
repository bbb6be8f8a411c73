// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): there is no ad network here. A requested ad is
// ready at once; showing an interstitial prints it, and the player closes it; a banner prints when shown or hidden.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Console.WriteLine("ads: started");
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public enum AdSize { SmartBanner }

    public enum AdPosition { Top }

    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId) { }

        public event EventHandler OnAdFailedToLoad, OnAdClosed, OnAdLeavingApplication;

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Console.WriteLine("ads: interstitial loaded");
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            Console.WriteLine("ads: interstitial shown, the player closes it");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() => loaded = false;
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request) { }

        public void Show() => Console.WriteLine("ads: banner shown");

        public void Hide() => Console.WriteLine("ads: banner hidden");
    }
}
