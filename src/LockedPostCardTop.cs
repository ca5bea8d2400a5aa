using UnityEngine;

//a spacer so when the pack opens up after unlock, the menu doesnt go up
public class LockedPostCardTop : MonoBehaviour
{

    public void AnimateOut()
    {
        // Hides the spacer at once; nothing is animated here.
        gameObject.SetActive(false);
    }
}
