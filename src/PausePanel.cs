using UnityEngine;

/// <summary>
/// The game screen's pause panel: it shows when GameScreen.OnPause fires, and Resume hides it and
/// lets time run again.
/// </summary>
public class PausePanel : MonoBehaviour {
	void Awake(){
		GameScreen.OnPause += Show;
		this.gameObject.SetActive (false);
	}

	void OnDestroy(){
		GameScreen.OnPause -= Show;
	}

	void Show(){
		this.gameObject.SetActive (true);
	}

	public void Resume(){
		this.gameObject.SetActive (false);
		Time.timeScale = 1;
	}
}
