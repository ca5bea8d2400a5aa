using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class ShopTests {
	static bool Banner => PluginInterface.AdmobInstance.bannerShown;

	[Fact]
	public void CoinPacksNoAdsAndTheVideoThroughTheShop () {
		MenuManager m = World.Title ();
		World.Click ("Shop");
		Assert.True (m.purchaseScreen.gameObject.activeSelf && Banner);
		string[] skus = { "trialscoin1", "trialscoin2", "trialscoin3", "trialscoin4", "trialsnoads" };
		for (int i = 0; i < 5; i++) {
			World.Click ("Buy" + (i + 1));
			Assert.Equal ("Purchase requested: " + skus [i], PluginInterface.Asked [^1]);
		}
		Assert.Equal (0, SaveData.Money);
		int money = 0;
		foreach ((string sku, int coins) in new[] { (skus [0], 5000), (skus [1], 15000), (skus [2], 75000), (skus [3], 250000) }) {
			PluginInterface.BillingInstance.CompletePurchase (sku);
			Assert.Equal (money += coins, SaveData.Money);
		}
		// No-ads is saved, and its button and the banner go.
		m.titleScreen.noAds.SetActive (true);
		PluginInterface.BillingInstance.CompletePurchase (skus [4]);
		Assert.True (SaveData.NoAds);
		Assert.False (m.titleScreen.noAds.activeSelf || Banner);

		// The video pays once it was watched, once.
		World.Click ("WatchVideo");
		Assert.Equal (money, SaveData.Money);
		PluginInterface.UnityAdsInstance.VideoWatched ();
		PluginInterface.UnityAdsInstance.VideoWatched ();
		Assert.Equal (money + 200, SaveData.Money);
		Assert.Equal ("You earned 200 coins", Assert.Single (AVMsgBox.Open).message);

		// A screen that asks for the banner no longer gets it.
		World.Click ("Close");
		World.Click ("SinglePlayer");
		World.Run (1.5f);
		Assert.True (m.singlePlayerScreen.gameObject.activeSelf && m.singlePlayerScreen.cameraSettings.showAdMobBanner);
		Assert.False (m.purchaseScreen.gameObject.activeSelf || Banner);
	}

	[Fact]
	public void ContinueAfterTheFifthLevelAsksForARatingAndNoAdsSkipsTheInterstitial () {
		MenuManager m = World.Begin (GameLevelData.packs [0].levels [4]);
		SaveData.NoAds = true;
		CompleteLevelBoard board = World.Cross (m, 1f);
		World.Until (() => board.singleFinished.buttons [0].activeSelf);
		World.Click ("Continue");
		World.Run (3f);
		Assert.DoesNotContain ("Interstitial requested", PluginInterface.Asked);
		Assert.Equal ("Are You Enjoying the game?", Assert.Single (AVMsgBox.Open).message);
		AVMsgBox.Answer (AVMsgBoxResponse.NO);
		Assert.Equal ("Would you like to leave a review?", Assert.Single (AVMsgBox.Open).message);
		AVMsgBox.Answer (AVMsgBoxResponse.YES);
		Assert.Contains ("Android rate requested: com.torriro.smashycars", PluginInterface.Asked);
	}

	[Fact]
	public void AndroidManagersUseTheirZonesAndShareTheStoreLink () {
		World.Reset ();
		PluginInterface.UnityAdsManager ads = PluginInterface.UnityAdsInstance;
		ads.Create ();
		Assert.Equal ("YOUR_ANDROID_ADCOLONY_ZONE_1,YOUR_ANDROID_ADCOLONY_ZONE_2,", AVAndroidInterface.AdColony.zones);
		ads.adColony.ShowVideo (1);
		Assert.Equal ("AdColony video shown: YOUR_ANDROID_ADCOLONY_ZONE_2", PluginInterface.Asked [^1]);
		ads.heyZap.ShowVideo ("zoneA");
		Assert.Equal ("zoneA", typeof(AVHeyZapManager).GetField ("m_lastZone", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (ads.heyZap));
		PluginInterface.NativeInstance.Share ("Subject", "Text");
		PluginInterface.NativeInstance.OpenEmail ("a@b.c", "Subject", "Text");
		Assert.Equal (2, PluginInterface.Asked.FindAll (a => a == "Open share: market://details?id=com.torriro.smashycars").Count);
	}

	[Fact]
	public void IOSEmailEscapesSubjectAndBody () {
		World.Reset ();
		Application.platform = RuntimePlatform.IPhonePlayer;
		PluginInterface.NativeInstance.OpenEmail ("me@example.com", "Hi there", "1+1 = 2 & more");
		Assert.Equal ("mailto:me@example.com?subject=Hi%20there&body=1%2b1%20%3d%202%20%26%20more", Assert.Single (Application.OpenedURLs));
	}
}
