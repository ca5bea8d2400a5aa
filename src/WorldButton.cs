using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// An object of the 3D garage that acts as a button when tapped, unless a panel has turned world
/// touches off (GameValues.canWorldTouch).
/// </summary>
public class WorldButton : MonoBehaviour {
	public UnityEvent onClick = new UnityEvent ();

	void OnMouseUpAsButton () {
		if (GameValues.canWorldTouch) {
			this.onClick.Invoke ();
		}
	}
}
