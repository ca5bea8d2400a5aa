// Stand-in for the maker's plug-in layer: the Android side records what was asked; a network has videos once it is set up.
using System;

public static class AVAndroidInterface {
	public static void RateGame(string title, string packageName) {
		PluginInterface.Ask("Android rate requested: " + packageName);
	}

	public static class Notification {
		public static string GetVersion() {
			return PluginInterface.Version;
		}

		public static void OpenToOurGames() {
			PluginInterface.Ask("Android store opened to our games");
		}
	}

	public static class HeyZap {
		internal static string publisherId;

		public static void SetUp(string publisherId) {
			HeyZap.publisherId = publisherId;
			PluginInterface.Ask("HeyZap set up: " + publisherId);
		}

		public static void ShowVideo() {
			PluginInterface.Ask("HeyZap video shown");
		}

		public static bool IsVideoAvailable() {
			return publisherId != null;
		}
	}

	public static class AdColony {
		/// <summary>
		/// The zones as passed to SetUp, each followed by a comma.
		/// </summary>
		internal static string zones;

		public static void SetUp(string appKey, string zones) {
			AdColony.zones = zones;
			PluginInterface.Ask("AdColony set up: " + zones);
		}

		public static void ShowVideo(string zone) {
			PluginInterface.Ask("AdColony video shown: " + zone);
		}

		public static bool IsVideoAvailable(string zone) {
			return zones != null && zone != string.Empty && Array.IndexOf(zones.Split(','), zone) >= 0;
		}
	}

	public static class FacebookAds {
		public static void SetUp(string placementId) {
			PluginInterface.Ask("Facebook ads set up: " + placementId);
		}

		public static void ShowAd() {
			PluginInterface.Ask("Facebook ad shown");
		}
	}
}
