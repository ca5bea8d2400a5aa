// Stand-in for the Unity engine: materials, shaders, textures and sprites, kept as plain state.
using System.Collections.Generic;

namespace UnityEngine;

public class Shader : Object {
	static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

	// Any name is found; the same shader for the same name.
	public static Shader Find(string name) {
		if (!found.TryGetValue(name, out Shader s) || s == null) found[name] = s = new Shader { name = name };
		return s;
	}
}

public class Material : Object {
	public Shader shader;
	public Texture mainTexture;
	Dictionary<string, float> floats = new Dictionary<string, float>();
	Dictionary<string, Color> colors = new Dictionary<string, Color>();

	// Host's: a blank material, as the placeholders for missing art.
	public Material() { }

	public Material(Shader shader) {
		this.shader = shader;
	}

	public Material(Material source) {
		name = source.name;
		shader = source.shader;
		mainTexture = source.mainTexture;
		floats = new Dictionary<string, float>(source.floats);
		colors = new Dictionary<string, Color>(source.colors);
	}

	public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

	public void SetFloat(string name, float value) => floats[name] = value;
	public float GetFloat(string name) => floats.TryGetValue(name, out float f) ? f : 0;
	public void SetColor(string name, Color value) => colors[name] = value;
	// White until set, as the default colour of Unity's shaders.
	public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.white;
}

public class Texture : Object { }

public class Texture2D : Texture { }

public sealed class Sprite : Object { }
