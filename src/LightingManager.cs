using UnityEngine;

/// <summary>
/// Switches the scene lighting between the menu and the level areas. zoneLights is indexed by
/// LevelDetails.Area, so it lists MENU, FOREST, DESERT and WINTER in that order.
/// </summary>
public class LightingManager : MonoBehaviour {
	private static LightingManager mInstance;

	public static LightingManager Instance {
		get {
			if (mInstance == null) {
				mInstance = FindObjectOfType<LightingManager> ();
			}
			return mInstance;
		}
	}

	public GameObject[] zoneLights;

	void Awake () {
		mInstance = this;
	}

	public void SetZone (LevelDetails.Area area) {
		for (int i = 0; i < this.zoneLights.Length; i++) {
			this.zoneLights [i].SetActive (i == (int)area);
		}
	}
}
