using UnityEngine;

public class NativeController
{
	private static AdsUtil adsUtil;

	public static void trackEvent(string name){
		UnityEngine.Analytics.Analytics.CustomEvent (name);
	}

	public static void showInterstitial(){
		// Made on first use: creating it loads the first interstitial.
		if (adsUtil == null) {
			adsUtil = new AdsUtil ();
		}
		adsUtil.showInterstitial ();
	}
}
