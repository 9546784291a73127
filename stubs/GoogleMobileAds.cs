// Stand-in for Google's mobile ads plug-in (GoogleMobileAds.Api), which can't be had here: no ad is
// fetched or shown; each call prints what it does.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Top
    }

    public class BannerView
    {
        readonly string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Console.WriteLine("banner loaded: " + adUnitId);
        }

        public void Show()
        {
            Console.WriteLine("banner shown");
        }

        public void Hide()
        {
            Console.WriteLine("banner hidden");
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            // The ad counts as loaded at once; the real plug-in loads asynchronously, and IsLoaded
            // stays false until that load succeeds.
            loaded = true;
            Console.WriteLine("interstitial loaded: " + adUnitId);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            Console.WriteLine("interstitial shown");
        }
    }
}
