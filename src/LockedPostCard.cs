using UnityEngine;
using UnityEngine.UI;

//the gray card that appears at the top after 3 real levels to unlock a new pack
public class LockedPostCard : MonoBehaviour
{
    //references to be set in editor
    public Text medalsNeededText;
    public Image myCover;
    public GameObject medalAlert;

    //called when it starts anim
    public void Setup(GameLevelData.Pack pack, Image cover)
    {

        medalsNeededText.text = (pack.medalsNeeded + " Medals to unlock");
        // Sprite and tint are copied from the given cover, so later changes to it are not
        // followed.
        myCover.sprite = (cover.sprite);
        myCover.color = (cover.color);
        // The alert shows once saved medals reach the requirement, e.g. 12 of 12.
        medalAlert.SetActive(SaveData.Medals >= pack.medalsNeeded);
    }
}
