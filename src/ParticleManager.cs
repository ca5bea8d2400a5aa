using UnityEngine;

public class ParticleManager : MonoBehaviour {
	public static ParticleManager Instance;

	void Awake () {
		Instance = this;
	}

	/// <summary>
	/// The particle prefab at that Resources path, instantiated; it goes once it has played.
	/// </summary>
	public GameObject GetParticle (string path) {
		GameObject particle = (GameObject)Instantiate (Resources.Load (path));
		Destroy (particle, 3f);
		return particle;
	}
}
