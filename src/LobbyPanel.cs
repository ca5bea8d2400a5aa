/*
 * Handles the lobby choice panel's three buttons. Each one hides the panel and re-enables world
 * touch. Quick play opens the multiplayer start screen with a null room name. Private match asks
 * for a room name, with a random default from "Room0" to "Room999", and reopens the panel if the
 * player cancels.
 */
using UnityEngine;

public class LobbyPanel : MonoBehaviour
{

	public void QuickPlay()
	{
		MenuManager.Instance.ShowMultiPlayerStartScreen(null);
        this.gameObject.SetActive(false);
        GameValues.canWorldTouch = true;
    }

	public void PrivateMatch()
	{
        this.gameObject.SetActive(false);
        GameValues.canWorldTouch = true;
        AVTextInputBox.Show("Enter Room Name", "Room" + Random.Range(0, 1000), AVTextInputBoxType.OK,
        delegate (AVTextInputBoxResponse response, string text) {
            if (response == AVTextInputBoxResponse.OK)
            {
                MenuManager.Instance.ShowMultiPlayerStartScreen(text);
            }
            else
            {
                this.gameObject.SetActive(true);
            }
        }, -1);
    }

    public void CloseClicked()
    {
        this.gameObject.SetActive(false);
        GameValues.canWorldTouch = true;
    }
}
