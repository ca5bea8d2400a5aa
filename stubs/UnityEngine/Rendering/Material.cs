// Stand-in for the Unity engine: materials and sprites, kept as plain state.
using System.Collections.Generic;

namespace UnityEngine;

public class Material : Object {
	Dictionary<string, float> floats = new Dictionary<string, float>();

	// Host's: a blank material, as the placeholders for missing art.
	public Material() { }

	public Material(Material source) {
		name = source.name;
		floats = new Dictionary<string, float>(source.floats);
	}

	public void SetFloat(string name, float value) => floats[name] = value;
	public float GetFloat(string name) => floats.TryGetValue(name, out float f) ? f : 0;
}

public sealed class Sprite : Object { }
