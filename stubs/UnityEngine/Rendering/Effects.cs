// Stand-in for the Unity engine: particle systems and animators as plain state.
namespace UnityEngine;

public class ParticleSystem : Component {
	public bool isPlaying { get; private set; }

	// As Unity's, these act on the child systems too.
	public void Play(bool withChildren = true) => Set(true, withChildren);
	public void Stop(bool withChildren = true) => Set(false, withChildren);

	void Set(bool playing, bool withChildren) {
		foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) p.isPlaying = playing;
	}
}

public class RuntimeAnimatorController : Object { }

public class Animator : Behaviour {
	public RuntimeAnimatorController runtimeAnimatorController;

	public void Play(string stateName) { }
}
