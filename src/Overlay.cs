using UnityEngine;

//class to control the back and shop buttons independently of menu changes
public class Overlay : MonoBehaviour
{
    //references to be set in editor
    public GameObject backButton;
    public GameObject shopButton;

    //called by MenuManager when a new menu on screen is changed
    public void MenuChanged(Menu menu)
    {
        // Both buttons follow the camera settings of whichever menu is now showing.
        backButton.SetActive(menu.cameraSettings.showBackBtn);
        shopButton.SetActive(menu.cameraSettings.showShopBtn);
    }
}
