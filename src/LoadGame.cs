/*
 * Touches the ad and analytics plugin instances when this object wakes, then each frame loads the
 * "Interface" scene when Escape is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadGame : MonoBehaviour {
    void Awake(){
        PluginInterface.AdMob adMob = PluginInterface.AdmobInstance;
        PluginInterface.UnityAdsManager unityAds = PluginInterface.UnityAdsInstance;
        PluginInterface.GoogleAnalytics googleAnalytics = PluginInterface.GoogleAnalyticsInstance;
    }
    void Update(){
        // On Android the back button also reports Escape.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("Interface");
        }

}
}
