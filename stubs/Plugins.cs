// Stand-ins for the ad and share plug-ins (no network here): the Google interstitial (GoogleMobileAd)
// loads a blank ad at once and stays open until the host closes it; AndroidSocialGate prints what it
// would share. Prime31 is only imported by the game, so its namespace holds one marker.
using System;
using UnityEngine;

public static class GoogleMobileAd
{
    public static bool IsInterstitialReady;
    public static Action OnInterstitialLoaded = delegate { };
    public static Action OnInterstitialOpened = delegate { };
    public static Action OnInterstitialClosed = delegate { };
    public static Action OnInterstitialFailedLoading = delegate { };

    private static bool interstitialOpen;

    public static void Init()
    {
    }

    public static void LoadInterstitialAd()
    {
        IsInterstitialReady = true;
        OnInterstitialLoaded();
    }

    // Showing uses up the loaded ad.
    public static void ShowInterstitialAd()
    {
        if (!IsInterstitialReady)
        {
            return;
        }
        IsInterstitialReady = false;
        interstitialOpen = true;
        Console.WriteLine("interstitial open");
        OnInterstitialOpened();
    }

    // The player closes the open ad; false when none is open.
    public static bool closeInterstitial()
    {
        if (!interstitialOpen)
        {
            return false;
        }
        interstitialOpen = false;
        Console.WriteLine("interstitial closed");
        OnInterstitialClosed();
        return true;
    }
}

public static class AndroidSocialGate
{
    public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern)
    {
        Console.WriteLine("share to " + packageNamePattern + ": " + caption + " / " + message + " (" + texture.width + "x" + texture.height + " image)");
    }
}

namespace Prime31
{
    internal class Marker
    {
    }
}
