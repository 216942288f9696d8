/*
 * Wraps interstitial ads. Construction initializes the Google ad plugin, hooks its events and
 * requests a first ad. showInterstitial uses a Unity ad when one is ready and otherwise falls back
 * to the Google interstitial, logging an analytics event for each outcome and requesting the next
 * ad afterwards. The open and close callbacks pause and resume game time through vp_TimeUtility.
 */
using UnityEngine;

public class AdsUtil
{
    public AdsUtil()
    {
        GoogleMobileAd.Init();

        GoogleMobileAd.OnInterstitialLoaded += OnInterstisialsLoaded;
        GoogleMobileAd.OnInterstitialOpened += OnInterstisialsOpen;
        GoogleMobileAd.OnInterstitialClosed += OnInterstisialsClosed;
        GoogleMobileAd.OnInterstitialFailedLoading += OnInterstitialFailedLoading;

        loadInterstitial();
    }

    public void loadInterstitial()
    {
        if (!GoogleMobileAd.IsInterstitialReady)
            GoogleMobileAd.LoadInterstitialAd();
    }

    public void showInterstitial() // show extended ads
    {
        if (UnityEngine.Advertisements.Advertisement.IsReady())  //show UNITY ads
        {
            UnityEngine.Advertisements.Advertisement.Show();
            NativeController.trackEvent("ad_show_unity");
        }
        else // if no UNITY ads show google ads
        {
            NativeController.trackEvent("ad_failed_unity");

            GoogleMobileAd.ShowInterstitialAd();

            // Readiness is read after the show call, and that value alone decides which event is
            // logged.
            if (GoogleMobileAd.IsInterstitialReady)
            {
                NativeController.trackEvent("ad_shown_google");
            }
            else
            {
                NativeController.trackEvent("ad_failed_full");
            }
        }
        loadInterstitial();
    }

    void OnInterstisialsLoaded()
    {
    }

    void OnInterstitialFailedLoading()
    {
    }

    void OnInterstisialsOpen()
    {
        vp_TimeUtility.Paused = true;
    }

    void OnInterstisialsClosed()
    {
        vp_TimeUtility.Paused = false;
    }
}
