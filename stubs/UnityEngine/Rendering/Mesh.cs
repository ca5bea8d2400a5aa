// Stand-in for the Unity engine: meshes, kept as plain arrays.
using System;
using System.Linq;

namespace UnityEngine;

public sealed class Mesh : Object {
	Vector3[] m_Vertices = new Vector3[0];
	Vector3[] m_Normals = new Vector3[0];
	Vector2[] m_UV = new Vector2[0];
	int[][] m_SubMeshes = { new int[0] };
	Bounds m_Bounds;

	// Getters return copies, as Unity's. Setting vertices recalculates the bounds; a vertex array
	// shorter than the triangles need is refused with an error, as Unity does.
	public Vector3[] vertices {
		get => (Vector3[])m_Vertices.Clone();
		set {
			if (m_SubMeshes.Any(s => s.Any(i => i >= value.Length))) {
				Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array.");
				return;
			}
			m_Vertices = (Vector3[])value.Clone();
			m_Normals = Fit(m_Normals);
			m_UV = Fit(m_UV);
			RecalculateBounds();
		}
	}

	T[] Fit<T>(T[] a) {
		if (a.Length > 0) Array.Resize(ref a, m_Vertices.Length);
		return a;
	}

	public int vertexCount => m_Vertices.Length;

	public Vector3[] normals { get => (Vector3[])m_Normals.Clone(); set => m_Normals = Channel(value, "normals"); }
	public Vector2[] uv { get => (Vector2[])m_UV.Clone(); set => m_UV = Channel(value, "uv"); }

	// A vertex channel holds one entry per vertex, or none.
	T[] Channel<T>(T[] value, string name) {
		if (value.Length != 0 && value.Length != m_Vertices.Length) {
			Debug.LogError("Mesh." + name + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
			value = new T[0];
		}
		return (T[])value.Clone();
	}

	public int subMeshCount {
		get => m_SubMeshes.Length;
		set {
			int[][] s = m_SubMeshes;
			Array.Resize(ref s, value);
			for (int i = 0; i < value; i++) s[i] ??= new int[0];
			m_SubMeshes = s;
		}
	}

	// Every submesh's triangles in turn; setting leaves one submesh.
	public int[] triangles {
		get => m_SubMeshes.SelectMany(s => s).ToArray();
		set {
			if (Valid(value)) m_SubMeshes = new[] { (int[])value.Clone() };
		}
	}

	public int[] GetTriangles(int submesh) => (int[])m_SubMeshes[submesh].Clone();

	public void SetTriangles(int[] triangles, int submesh) {
		if (!Valid(triangles)) return;
		int[][] s = (int[][])m_SubMeshes.Clone();
		s[submesh] = (int[])triangles.Clone();
		m_SubMeshes = s;
	}

	bool Valid(int[] triangles) {
		if (triangles.All(i => i >= 0 && i < m_Vertices.Length)) return true;
		Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
		return false;
	}

	public Bounds bounds => m_Bounds;

	public void RecalculateBounds() {
		Bounds b = new Bounds(m_Vertices.Length > 0 ? m_Vertices[0] : Vector3.zero, Vector3.zero);
		foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
		m_Bounds = b;
	}

	// Each vertex gets the normalised sum of the (area-weighted) normals of the triangles using it.
	public void RecalculateNormals() {
		Vector3[] n = new Vector3[m_Vertices.Length];
		int[] t = triangles;
		for (int i = 0; i + 2 < t.Length; i += 3) {
			Vector3 face = Vector3.Cross(m_Vertices[t[i + 1]] - m_Vertices[t[i]], m_Vertices[t[i + 2]] - m_Vertices[t[i]]);
			n[t[i]] += face;
			n[t[i + 1]] += face;
			n[t[i + 2]] += face;
		}
		for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
		m_Normals = n;
	}

	public void Clear() {
		m_Vertices = new Vector3[0];
		m_Normals = new Vector3[0];
		m_UV = new Vector2[0];
		m_SubMeshes = new int[][] { new int[0] };
		m_Bounds = default;
	}
}
