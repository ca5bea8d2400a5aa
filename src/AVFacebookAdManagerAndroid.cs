/*
 * Starts the Android Facebook ads bridge with one placement ID, then shows interstitials on
 * request.
 */
using UnityEngine;
using static AVAndroidInterface;

public class AVFacebookAdManagerAndroid : AVFacebookAdManager {
	public override void OnStart ()
	{
		FacebookAds.SetUp("YOUR_FACEBOOK_PLACEMENT_ID");
	}

	public override void ShowInterstitial ()
	{
		FacebookAds.ShowAd();
	}
}
