using UnityEngine;
using UnityEngine.UI;

/*
 * a row in the multiplayer waiting lobby to show a player's name and status
 */
public class LobbySlot : MonoBehaviour
{

    //references set in editor
    public Text userName;
    public Text userReady;

    //clear the row back to an open slot
    public void ClearInfo()
    {
        SetNoPlayer();
    }

    //display a biker's name and ready state
    public void UpdateInfo(LobbyInfo lobbyInfo)
    {

        userName.text = (lobbyInfo.userName);
        // An empty name shows "-", so a joined player's row is never blank. Open slots show "open
        // slot" instead.
        if (userName.text == null || userName.text.Length == 0)
        {
            userName.text = ("-");
        }
        // Only the ready flag is shown; loading state is not.
        userReady.text = (lobbyInfo.isReady ? "ready" : "not ready");
    }

    //display an open slot
    public void SetNoPlayer()
    {
        userName.text = "open slot";
        userReady.text = string.Empty;
    }
}
