/// <summary>
/// Store menu: five buttons request purchases of entries in PluginInterface.products, and the video
/// button marks the rewarded ad as type 1 before showing it. MyStart subscribes to the
/// video-watched event, and its handler pays 200 coins only for type 1.
/// </summary>
public class IAPScreen : Menu
{
  public UnityEngine.UI.Text[] costs;

  public override void MyStart()
  {
    PluginInterface.UnityAdsInstance.OnVideoWatched += OnVideoWatched;
  }

  private void OnVideoWatched(string videoID)
  {
    if (PluginInterface.UnityAdsInstance.whichVideoType == 1)
    {
      SaveData.Money += 200;
      AVMsgBox.Show("Video Watched", "You earned 200 coins", AVMsgBoxType.OK);
    }
  }

  /// <summary>
  /// Each button maps to a fixed index into PluginInterface.products, from 0 to 4.
  /// </summary>
  public void RequestPurchase1()
  {
    PluginInterface.BillingInstance.RequestPurchase(PluginInterface.products[0]);
  }

  public void RequestPurchase2()
  {
    PluginInterface.BillingInstance.RequestPurchase(PluginInterface.products[1]);
  }

  public void RequestPurchase3()
  {
    PluginInterface.BillingInstance.RequestPurchase(PluginInterface.products[2]);
  }

  public void RequestPurchase4()
  {
    PluginInterface.BillingInstance.RequestPurchase(PluginInterface.products[3]);
  }

  public void RequestPurchase5()
  {
    PluginInterface.BillingInstance.RequestPurchase(PluginInterface.products[4]);
  }

  public void Close()
  {
    gameObject.SetActive(false);
  }

  public void WatchVideo()
  {
    // Type 1 marks this screen's video so OnVideoWatched credits it; other video types pay nothing
    // here.
    PluginInterface.UnityAdsInstance.whichVideoType = 1;
    PluginInterface.UnityAdsInstance.ShowRewardedVideo();
  }
}
