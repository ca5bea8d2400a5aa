/*
 * Android ratings manager: rating goes through AVAndroidInterface before the base class, version
 * and the our-games page come from AVAndroidInterface.Notification, and each share and email
 * override ignores its arguments, passing the store details URI for AndroidPackageName to
 * Wand.OpenShare.
 */
using UnityEngine;
using System;
using Magic;

public class AVRatingsManagerAndroid : AVRatingsManager
{
	protected override void OnStart()
	{
		base.OnStart();
	}
	
	public override void OpenStoreToRate () 
	{
		// Passes an empty first argument with the package name, then lets the base class run its
		// own rating step.
		AVAndroidInterface.RateGame("", AVAppConstants.AndroidPackageName);
		base.OpenStoreToRate();
    }

    public override void OpenEmail(string sendTo, String subject, String contents)
    {
        Wand.OpenShare("market://details?id=" + AVAppConstants.AndroidPackageName);
    }

    public override String GetVersion()
    {
        return AVAndroidInterface.Notification.GetVersion();
    }

    public override void OpenStoreToOurGames()
    {
        AVAndroidInterface.Notification.OpenToOurGames();
    }


    public override void Share(string subject, string contents)
    {
        Wand.OpenShare("market://details?id=" + AVAppConstants.AndroidPackageName);
    }

    public override void ShareImageTwitter(string subject, string file)
    {
        Wand.OpenShare("market://details?id=" + AVAppConstants.AndroidPackageName);
    }

    public override void ShareImageFacebook(string subject, string file)
    {
        Wand.OpenShare("market://details?id=" + AVAppConstants.AndroidPackageName);
    }
}
