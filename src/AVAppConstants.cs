/*
 * Holds the per-platform settings the game reads: store ids and package names, ad-network keys and
 * zone lists, analytics ids and house-ad links, grouped for iOS, Android, Amazon, Windows, Windows
 * Phone and web. The Android ratings manager builds its store URI and rating call from
 * AndroidPackageName, and the iOS one passes iOSAppId to its rating binding.
 */
using UnityEngine;

/// <summary>
/// Every member is const or static, so callers read values through the class name and never need an
/// instance.
/// </summary>
public class AVAppConstants
{
	//The name that will appear when somebody wants to share your game
    public const string appReferralName = "Pet Run";

    //iOS
    public const string iOSAppId = "YOUR_IOS_APP_ID";
    public const string iOSAdMobKey = "YOUR_IOS_ADMOB_KEY";
    public const string iOSAdMobInterstitialKey = "YOUR_IOS_ADMOB_INTERSTITIAL_KEY";
    public const string iOSHouseAdLink = "https://torriro.example/a/ad/76.xml/true";
    public const string iOSGoogleAnalyticsId = "YOUR_IOS_GOOGLE_ANALYTICS_ID";
    public const string iOSHeyZapKey = "YOUR_IOS_HEYZAP_KEY";
    public const string iOSAdColonyAppKey = "";
    /// <summary>
    /// Unlike the const keys, the zone arrays are static fields, so any code can reassign their
    /// elements at run time; iOS and Android list two zones, Amazon one.
    /// </summary>
    public static string[] iOSAdColonyZones = { "YOUR_IOS_ADCOLONY_ZONE_1", "YOUR_IOS_ADCOLONY_ZONE_2" };
    public const string iOSUnityAdsKey = "YOUR_IOS_UNITY_ADS_KEY";
    /// <summary>
    /// Same string as AndroidUnityAdZoneKey, so both platforms request the same named zone.
    /// </summary>
    public const string iOSUnityAdZoneKey = "rewardedVideoZone";
    public const string iOSFacebookAdID = "YOUR_IOS_FACEBOOK_AD_ID";

    /// <summary>
    /// Static rather than const, so this link can be replaced at run time.
    /// </summary>
    public static string BITLY_LINK = "http://torriro.example/a/redirect/Pet_Run";

    //Android
	public const string AndroidPackageName = "com.torriro.smashycars";
    /// <summary>
    /// Same segments as AndroidPackageName, with slashes in place of the dots.
    /// </summary>
    public const string AndroidPackageId = "com/torriro/smashycars";
    public const string AndroidAdMobKey = "YOUR_ANDROID_ADMOB_KEY";
    public const string AndroidAdMobInterstitialKey = "YOUR_ANDROID_ADMOB_INTERSTITIAL_KEY";
    public const string AndroidHouseAdLink = "http://torriro.example/a/ad/77.xml/true";
    public const string AndroidGoogleAnalyticsId = "YOUR_ANDROID_GOOGLE_ANALYTICS_ID";
    public const string AndroidHeyZapAppKey = "YOUR_ANDROID_HEYZAP_APP_KEY";
    public const string AndroidAdColonyAppKey = "";
    /// <summary>
    /// Static like BITLY_LINK, so it stays assignable at run time.
    /// </summary>
    public static string AndroidGooglePlayId = "YOUR_ANDROID_GOOGLE_PLAY_ID";
    public static string[] AndroidAdColonyZones = { "YOUR_ANDROID_ADCOLONY_ZONE_1", "YOUR_ANDROID_ADCOLONY_ZONE_2" };
    public const string AndroidUnityAdZoneKey = "rewardedVideoZone";
    public const string AndroidUnityAdsKey = "YOUR_ANDROID_UNITY_ADS_KEY";
    public const string AndroidFacebookAdID = "YOUR_ANDROID_FACEBOOK_AD_ID";

    //Amazon
    public const string AmazonPackageName = "com.torriro.smashycityamazon";
    public const string AmazonAdMobKey = "YOUR_AMAZON_ADMOB_KEY";
    public const string AmazonAdMobInterstitialKey = "YOUR_AMAZON_ADMOB_INTERSTITIAL_KEY";
    public const string AmazonHouseAdLink = "http://torriro.example/a/ad/60.xml/true";
    public const string AmazonGoogleAnalyticsId = "YOUR_AMAZON_GOOGLE_ANALYTICS_ID";
    public const string AmazonAdColonyAppKey = "YOUR_AMAZON_ADCOLONY_APP_KEY";
    public static string[] AmazonAdColonyZones = { "YOUR_AMAZON_ADCOLONY_ZONE_1" };

    public const string WindowsHouseAdLink = "http://torriro.example/a/ad/23";
    //Windows Phone 8
    public const string WP8HouseAdLink = "http://torriro.example/a/ad/24";

    //Web Player
    public const string WebAdLink = "http://torriro.example/a/ad/31";

    /// <summary>
    /// As a const false, any branch on this flag is fixed when the code compiles, so targeting the
    /// Amazon store means changing this value and rebuilding.
    /// </summary>
    public const bool CompileForAmazonAppStore = false;
}
