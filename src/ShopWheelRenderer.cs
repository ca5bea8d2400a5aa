using UnityEngine;

public class ShopWheelRenderer : MonoBehaviour {
	public void SetMaterial (Material material) {
		GetComponent<Renderer> ().material = material;
	}
}
