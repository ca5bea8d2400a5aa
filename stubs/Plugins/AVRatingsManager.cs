// Stand-in for the maker's plug-in layer: the ratings manager base and the iOS binding record what was asked.
using System;

/// <summary>
/// The base of the platform's ratings manager. OnStart runs when it is created.
/// </summary>
public abstract class AVRatingsManager {
	/// <summary>
	/// The reminder scheduled with the platform; null when none.
	/// </summary>
	public (DateTime time, string title, string message)? notification;

	public AVRatingsManager() {
		OnStart();
	}

	protected virtual void OnStart() {
	}

	public virtual void OpenStoreToRate() {
		PluginInterface.Ask("Rate requested");
	}

	public abstract void OpenEmail(string sendTo, string subject, string contents);

	public abstract string GetVersion();

	public virtual void OpenStoreToOurGames() {
		PluginInterface.Ask("Store opened to our games");
	}

	public abstract void Share(string subject, string contents);

	public abstract void ShareImageTwitter(string subject, string file);

	public abstract void ShareImageFacebook(string subject, string file);

	public void SetNotification(DateTime time, string title, string message) {
		this.notification = (time, title, message);
		PluginInterface.Ask("Notification set: " + time.ToString("yyyy-MM-dd HH:mm") + ": " + title + ": " + message);
	}

	public void CancelNotifications() {
		this.notification = null;
		PluginInterface.Ask("Notifications cancelled");
	}
}

/// <summary>
/// The iOS side.
/// </summary>
public static class AVRatingsManagerBinding {
	public static void AskToRate(string appId) {
		PluginInterface.Ask("iOS rate requested: " + appId);
	}

	public static string GetVersion() {
		return PluginInterface.Version;
	}

	public static void Share(string subject, string contents) {
		PluginInterface.Ask("iOS share: " + subject + ": " + contents);
	}

	public static void ShareImageTwitter(string subject, string file) {
		PluginInterface.Ask("iOS Twitter image share: " + subject + ": " + file);
	}

	public static void ShareImageFacebook(string subject, string file) {
		PluginInterface.Ask("iOS Facebook image share: " + subject + ": " + file);
	}
}
