// Stand-in for the maker's plug-in layer: ads, analytics, billing and sign-in record what was asked and show nothing; billing answers unpaid until the host completes a purchase.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PluginInterface {
	/// <summary>
	/// The host's: every line the plug-in layer printed, oldest first.
	/// </summary>
	public static readonly List<string> Asked = new List<string>();

	internal static void Ask(string what) {
		Asked.Add(what);
		Debug.Log(what);
	}

	/// <summary>
	/// The platform's version of the game: the build's own, as the engine stand-in has no Application.version.
	/// </summary>
	internal static string Version => typeof(PluginInterface).Assembly.GetName().Version.ToString();

	public class AVIAP {
		public string name;
		public string androidSKU;
		public string iOSSKU;
		public bool consumable;
		public Action onPurchase;
	}

	public static List<AVIAP> products;

	static AdMob m_Admob;
	static UnityAdsManager m_UnityAds;
	static GoogleAnalytics m_GoogleAnalytics;
	static Billing m_Billing;
	static GameServices m_GameServices;
	static HouseAd m_HouseAd;
	static AVRatingsManager m_Native;

	public static AdMob AdmobInstance => m_Admob ??= new AdMob();
	public static UnityAdsManager UnityAdsInstance => m_UnityAds ??= new UnityAdsManager();
	public static GoogleAnalytics GoogleAnalyticsInstance => m_GoogleAnalytics ??= new GoogleAnalytics();
	public static Billing BillingInstance => m_Billing ??= new Billing();
	public static GameServices GameServicesInstance => m_GameServices ??= new GameServices();
	public static HouseAd HouseAdInstance => m_HouseAd ??= new HouseAd();

	/// <summary>
	/// The platform's own ratings manager.
	/// </summary>
	public static AVRatingsManager NativeInstance => m_Native ??= Application.platform == RuntimePlatform.IPhonePlayer ? new AVRatingsManagerIOS() : new AVRatingsManagerAndroid();

	/// <summary>
	/// The host's: forgets every instance, product, dialog and record, as on a fresh start.
	/// </summary>
	public static void Reset() {
		m_Admob = null;
		m_UnityAds = null;
		m_GoogleAnalytics = null;
		m_Billing = null;
		m_GameServices = null;
		m_HouseAd = null;
		m_Native = null;
		products = null;
		Asked.Clear();
		AVMsgBox.Open.Clear();
		AVTextInputBox.Open.Clear();
		AVAchievementManager.m_Instance = null;
		AVAndroidInterface.HeyZap.publisherId = null;
		AVAndroidInterface.AdColony.zones = null;
	}

	public class AdMob {
		public bool bannerShown;
		// The platform's interstitial manager, started with the ads.
		AVFacebookAdManager facebookAds;

		public void Create() {
			this.facebookAds = Application.platform == RuntimePlatform.Android ? new AVFacebookAdManagerAndroid() : new AVFacebookAdManagerEditor();
			this.facebookAds.OnStart();
			Ask("Ads created");
		}

		public void ShowBanner() {
			this.bannerShown = true;
			Ask("Banner shown");
		}

		public void HideBanner() {
			this.bannerShown = false;
			Ask("Banner hidden");
		}

		public void ShowIntersitial() {
			Ask("Interstitial requested");
			this.facebookAds?.ShowInterstitial();
		}
	}

	/// <summary>
	/// A rewarded video stays pending until the host says it was watched to its end.
	/// </summary>
	public class UnityAdsManager {
		public int whichVideoType;
		public event Action<string> OnVideoWatched;
		// Android's video managers, started with the ads; none elsewhere.
		AVHeyZapManager heyZap;
		AVAdColonyManager adColony;
		string pendingZone;

		public void Create() {
			if (Application.platform == RuntimePlatform.Android) {
				this.heyZap = new AVHeyZapManagerAndroid();
				this.heyZap.OnStart();
				this.adColony = new AVAdColonyManagerAndroid();
				this.adColony.OnStart();
			}
			Ask("Rewarded videos created");
		}

		public void ShowRewardedVideo() {
			this.pendingZone = Application.platform == RuntimePlatform.IPhonePlayer ? AVAppConstants.iOSUnityAdZoneKey : AVAppConstants.AndroidUnityAdZoneKey;
			Ask("Rewarded video requested: type " + this.whichVideoType);
			this.heyZap?.ShowVideo(this.pendingZone);
		}

		/// <summary>
		/// The host's: the pending video was watched to its end. Pays once; with none pending, nothing.
		/// </summary>
		public void VideoWatched() {
			string zone = this.pendingZone;
			if (zone == null) {
				return;
			}
			this.pendingZone = null;
			Ask("Rewarded video watched: " + zone);
			OnVideoWatched?.Invoke(zone);
		}
	}

	public class GoogleAnalytics {
		public void Create() {
			Ask("Analytics created");
		}

		public void LogPageView(string title) {
			Ask("Page view: " + title);
		}

		public void LogEvent(string category, string action, string label, long value) {
			Ask("Event: " + category + ", " + action + ", " + label + ", " + value);
		}
	}

	/// <summary>
	/// Answers unpaid: a purchase asked for completes only when the host says the store took it.
	/// </summary>
	public class Billing {
		readonly List<AVIAP> pending = new List<AVIAP>();

		static string Sku(AVIAP product) {
			return Application.platform == RuntimePlatform.IPhonePlayer ? product.iOSSKU : product.androidSKU;
		}

		public void Create() {
			Ask("Billing created");
		}

		public void RequestPurchase(AVIAP product) {
			this.pending.Add(product);
			Ask("Purchase requested: " + Sku(product));
		}

		/// <summary>
		/// The host's: the store took the payment for a product that was asked for; runs its onPurchase.
		/// </summary>
		public void CompletePurchase(string sku) {
			AVIAP product = this.pending.Find(p => Sku(p) == sku);
			if (product == null) {
				return;
			}
			this.pending.Remove(product);
			Ask("Purchase completed: " + sku);
			product.onPurchase();
		}
	}

	public class GameServices {
		public void SignIn() {
			Ask("Sign-in requested");
		}
	}

	/// <summary>
	/// The house-ad server is not called.
	/// </summary>
	public class HouseAd {
		public void GetXMLFromServer(bool show) {
			Ask("House ads requested");
		}
	}
}
