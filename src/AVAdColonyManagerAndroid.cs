/*
 * Registers every configured Android AdColony zone at start, then shows or checks videos by index
 * into that same zone list.
 */
using UnityEngine;
using static AVAndroidInterface;

public class AVAdColonyManagerAndroid : AVAdColonyManager{
	public override void OnStart ()
	{
		string zones = string.Empty;
		for(int i=0; i<AVAppConstants.AndroidAdColonyZones.Length; i++){
			// Each zone gets a trailing comma, so zones a and b give "a,b,".
			zones += AVAppConstants.AndroidAdColonyZones[i]+",";
		}
		AdColony.SetUp(string.Empty, zones);
	}
	
	public override void ShowVideo (int zoneIndex)
	{
		AdColony.ShowVideo(AVAppConstants.AndroidAdColonyZones[zoneIndex]);
	}

	public override bool VideoAvailable (int zoneIndex)
	{
		return AdColony.IsVideoAvailable(AVAppConstants.AndroidAdColonyZones[zoneIndex]);
	}
}
