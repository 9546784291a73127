using UnityEngine;
using GoogleMobileAds.Api;

public class AdsManager : MonoBehaviour
{
    public static AdsManager instance;
    private InterstitialAd interstitial;
    private BannerView bannerView;
    public string androidInterstialId;
    public string iOSInterstialId;
    public string androidBannerId;
    public string iOSBannerId;
    
    void Start()
    {
        instance = this;
        RequestInterstitial();
        RequestBanner();
        
    }
    private void RequestBanner()
    {
        #if UNITY_ANDROID
                string adUnitId = androidBannerId;
        #elif UNITY_IOS
                //iOS banner ads
                string adUnitId = iOSBannerId;
        #else
                //default  bannerads
                string adUnitId = "unexpected_platform";
        #endif
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);


    }
    private void RequestInterstitial()
    {
        #if UNITY_ANDROID
                string adUnitId = androidInterstialId;
        #elif UNITY_IOS
                string adUnitId = iOSInterstialId;
        #else
                string adUnitId = "unexpected_platform";
        #endif
        interstitial = new InterstitialAd(adUnitId);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }
    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            RequestInterstitial();
        }
    }
    public void HideBanner()
    {
        bannerView.Hide();

    }
    public void ShowBanner()
    {
        bannerView.Show();
    }
}
