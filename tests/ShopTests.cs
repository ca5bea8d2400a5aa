/*
 * Drives the shop, rating prompt and sharing through the booted game, and checks what each asks of
 * the plug-in layer via PluginInterface.Asked and what it saves. Each test starts from a World
 * reset or boot. The collection keeps these tests from running side by side, because the engine,
 * plug-ins and game state are static and shared. Purchases pay only when the billing stub
 * completes them, so the tests check requests and payouts separately.
 */
using UnityEngine;
using Xunit;

[Collection("Game")]
public class ShopTests {
	/// <summary>
	/// Read fresh on each use, so every assert sees the ad stub's current banner state.
	/// </summary>
	static bool Banner => PluginInterface.AdmobInstance.bannerShown;

	[Fact]
	public void CoinPacksNoAdsAndTheVideoThroughTheShop () {
		MenuManager m = World.Title ();
		World.Click ("Shop");
		Assert.True (m.purchaseScreen.gameObject.activeSelf && Banner);
		string[] skus = { "trialscoin1", "trialscoin2", "trialscoin3", "trialscoin4", "trialsnoads" };
		// Buy1 to Buy5 match skus in order, and each click must leave its request as the newest
		// entry in Asked.
		for (int i = 0; i < 5; i++) {
			World.Click ("Buy" + (i + 1));
			Assert.Equal ("Purchase requested: " + skus [i], PluginInterface.Asked [^1]);
		}
		// Requests alone pay nothing.
		Assert.Equal (0, SaveData.Money);
		int money = 0;
		foreach ((string sku, int coins) in new[] { (skus [0], 5000), (skus [1], 15000), (skus [2], 75000), (skus [3], 250000) }) {
			PluginInterface.BillingInstance.CompletePurchase (sku);
			// money serves as both the running total and the expected balance: 5000, 20000, 95000,
			// then 345000.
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
		// A repeated report must not pay again, so the balance rises by 200 only once.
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
		// Index 4 is the fifth level of the first pack.
		MenuManager m = World.Begin (GameLevelData.packs [0].levels [4]);
		SaveData.NoAds = true;
		CompleteLevelBoard board = World.Cross (m, 1f);
		// Continue can only be clicked once the finished board's first button is active.
		World.Until (() => board.singleFinished.buttons [0].activeSelf);
		World.Click ("Continue");
		World.Run (3f);
		Assert.DoesNotContain ("Interstitial requested", PluginInterface.Asked);
		Assert.Equal ("Are You Enjoying the game?", Assert.Single (AVMsgBox.Open).message);
		AVMsgBox.Answer (AVMsgBoxResponse.YES);
		Assert.Equal ("Would you like to leave a review?", Assert.Single (AVMsgBox.Open).message);
		AVMsgBox.Answer (AVMsgBoxResponse.YES);
		Assert.Contains ("Android rate requested: com.torriro.smashycars", PluginInterface.Asked);
	}

	[Fact]
	public void ShareAndEmailReachThePlatform () {
		World.Reset ();
		PluginInterface.NativeInstance.Share ("Subject", "Text");
		PluginInterface.NativeInstance.OpenEmail ("a@b.c", "Subject", "Text");
		// After a reset, both calls open the same share link.
		Assert.Equal (2, PluginInterface.Asked.FindAll (a => a == "Open share: market://details?id=com.torriro.smashycars").Count);
		World.Reset ();
		// On iPhone, sharing and email take separate routes: one logged request and one opened
		// URL.
		Application.platform = RuntimePlatform.IPhonePlayer;
		PluginInterface.NativeInstance.Share ("Subject", "Text");
		PluginInterface.NativeInstance.OpenEmail ("a@b.c", "Subject", "Text");
		Assert.Equal ("iOS share: Subject: Text", Assert.Single (PluginInterface.Asked));
		Assert.Equal ("mailto:a@b.c?subject=Subject&body=Text", Assert.Single (Application.OpenedURLs));
	}
}
