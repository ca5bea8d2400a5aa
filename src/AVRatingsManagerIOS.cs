/*
 * iOS ratings manager that forwards rating, version lookup and sharing to AVRatingsManagerBinding
 * and composes email as a mailto URL opened through Unity.
 */
using UnityEngine;
using System;

public class AVRatingsManagerIOS : AVRatingsManager
{
    public AVRatingsManagerIOS() : base()
    {
    }

    protected override void OnStart()
    {
        base.OnStart();
    }

    public override void OpenStoreToRate()
    {
        AVRatingsManagerBinding.AskToRate(AVAppConstants.iOSAppId);
        base.OpenStoreToRate();
    }

    public override void OpenEmail(string sendTo, string subject, string contents)
    {
        // Only subject and body are escaped; sendTo goes into the URL as given.
        Application.OpenURL("mailto:" + sendTo + "?subject=" + MyEscapeURL(subject) + "&body=" + MyEscapeURL(contents));
    }

    string MyEscapeURL(string text)
    {
        return WWW.EscapeURL(text).Replace("+", "%20");
    }

    public override String GetVersion()
    {
        return AVRatingsManagerBinding.GetVersion();
    }


    public override void Share(string subject, string contents)
    {
        Debug.Log("Ratings manager share");
        AVRatingsManagerBinding.Share(subject, contents);
    }

    public override void ShareImageTwitter(string subject, string file)
    {
        AVRatingsManagerBinding.ShareImageTwitter(subject, file);
    }

    public override void ShareImageFacebook(string subject, string file)
    {
        AVRatingsManagerBinding.ShareImageFacebook(subject, file);
    }
}
