using UnityEngine;
using PlayerSetup;

/// <summary>
/// The preview bike: its frame renderer and the wheels (ShopWheelRenderer) the wheel art goes on.
/// </summary>
public class ShopRendererStore : MonoBehaviour {
	public Renderer frame;

	public void SetMaterial (Material material) {
		this.frame.material = material;
	}

	public void SetWheels (Wheel wheel) {
		foreach (ShopWheelRenderer w in GetComponentsInChildren<ShopWheelRenderer> ()) {
			Instantiate (wheel.prefab, w.transform, false);
		}
	}
}
