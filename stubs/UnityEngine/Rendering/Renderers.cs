// Stand-in for the Unity engine: mesh filters and renderers, kept as plain state.
using System.Collections.Generic;

namespace UnityEngine;

public class MeshFilter : Component {
	public Mesh sharedMesh;
	Mesh own;

	// As Unity's: reading gives this filter its own copy of the shared mesh (a new mesh when none).
	public Mesh mesh {
		get {
			if (own == null || own != sharedMesh) {
				own = sharedMesh == null ? new Mesh() : Instantiate(sharedMesh);
				if (sharedMesh != null) own.name = sharedMesh.name + " Instance";
				sharedMesh = own;
			}
			return own;
		}
		set => sharedMesh = value;
	}
}

public class Renderer : Component {
	[SerializeField] Material[] m_Materials = new Material[0];
	readonly HashSet<Material> own = new HashSet<Material>();

	public Material[] sharedMaterials {
		get => (Material[])m_Materials.Clone();
		set => m_Materials = (Material[])value.Clone();
	}

	public Material sharedMaterial {
		get => m_Materials.Length > 0 ? m_Materials[0] : null;
		set {
			Material[] a = m_Materials.Length > 0 ? sharedMaterials : new Material[1];
			a[0] = value;
			m_Materials = a;
		}
	}

	// As Unity's: reading gives the renderer its own copies of the materials it shares, made once.
	public Material[] materials {
		get {
			Material[] a = sharedMaterials;
			for (int i = 0; i < a.Length; i++) a[i] = Own(a[i]);
			m_Materials = a;
			return sharedMaterials;
		}
		set => sharedMaterials = value;
	}

	public Material material { set => sharedMaterial = value; }

	Material Own(Material m) {
		if (m == null || own.Contains(m)) return m;
		m = new Material(m) { name = m.name + " (Instance)" };
		own.Add(m);
		return m;
	}
}

public class MeshRenderer : Renderer { }

public class SkinnedMeshRenderer : Renderer { }
