/*
 * Android HeyZap bridge that sets up once, then shows videos and checks availability.
 */
using UnityEngine;

using static AVAndroidInterface;

public class AVHeyZapManagerAndroid : AVHeyZapManager {
	public override void OnStart ()
	{
		HeyZap.SetUp("YOUR_HEYZAP_PUBLISHER_ID");
	}

	public override void ShowVideo (string videoZone)
	{
		// Kept in m_lastZone because the bridge's show call takes no zone.
		m_lastZone = videoZone;
		HeyZap.ShowVideo ();
	}

	public override bool VideoAvailable ()
	{
		return HeyZap.IsVideoAvailable ();
	}
}
