using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadGame : MonoBehaviour {
    void Awake(){
        // Reading each instance property wakes the ad and analytics helpers; the values go unused.
        PluginInterface.AdMob adinstancevar = PluginInterface.AdmobInstance;
        PluginInterface.UnityAdsManager unvar = PluginInterface.UnityAdsInstance;
        PluginInterface.GoogleAnalytics GAVar = PluginInterface.GoogleAnalyticsInstance;
    }
    void Update(){
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("Interface");
        }

}
}
