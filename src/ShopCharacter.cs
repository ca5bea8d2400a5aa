using UnityEngine;
using PlayerSetup;

/// <summary>
/// A rider shown in the lobby, dressed in a player's cosmetics.
/// </summary>
public class ShopCharacter : MonoBehaviour {
	public void SetCharacter (Head head, Helmet helmet, Outfit outfit, Armour armour) {
		foreach (Transform child in transform) {
			Destroy (child.gameObject);
		}
		Dress (transform, head, helmet, outfit, armour);
	}

	/// <summary>
	/// Puts the head (with the helmet on its HelmetAttacher) and the armour on the rider, and the
	/// outfit on the rider's own renderer.
	/// </summary>
	public static void Dress (Transform rider, Head head, Helmet helmet, Outfit outfit, Armour armour) {
		GameObject h = Instantiate (head.headPrefab, rider, false);
		HelmetAttacher attacher = h.GetComponentInChildren<HelmetAttacher> ();
		if (attacher != null) {
			attacher.SpawnHelmet (helmet);
		}
		Instantiate (armour.shopPrefab, rider, false);
		Renderer skin = rider.GetComponent<Renderer> ();
		if (skin != null) {
			skin.material = outfit.characterMaterial;
		}
	}
}
