/*
 * Editor build of the Facebook ad manager, where both overrides do nothing.
 */
using UnityEngine;

public class AVFacebookAdManagerEditor : AVFacebookAdManager {
	public override void OnStart ()
	{
	}

	public override void ShowInterstitial ()
	{
	}
}
