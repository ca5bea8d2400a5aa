// Stand-in for the maker's plug-in layer: the bases of the platform's ad managers.
public abstract class AVFacebookAdManager {
	public abstract void OnStart();
	public abstract void ShowInterstitial();
}

public abstract class AVHeyZapManager {
	/// <summary>
	/// The zone of the video last shown.
	/// </summary>
	protected string m_lastZone;

	public abstract void OnStart();
	public abstract void ShowVideo(string videoZone);
	public abstract bool VideoAvailable();
}

public abstract class AVAdColonyManager {
	public abstract void OnStart();
	public abstract void ShowVideo(int zoneIndex);
	public abstract bool VideoAvailable(int zoneIndex);
}
