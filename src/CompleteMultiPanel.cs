using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// End screen panel that says the local player's place and prize after a multiplayer game.
/// </summary>
public class CompleteMultiPanel : MonoBehaviour {
	public Text positionText;
	public Text prizeText;

	/// <summary>
	/// position is 0-based: 0 shows "1st".
	/// </summary>
	public void SetValues(int position, int reward){
		this.positionText.text = GetPlace (position + 1);
		this.prizeText.text = reward.ToString ("N0");
	}

	private string GetPlace(int place){
		switch (place) {
		case 1:
			return "1st";
		case 2:
			return "2nd";
		case 3:
			return "3rd";
		default:
			return place + "th";
		}
	}
}
