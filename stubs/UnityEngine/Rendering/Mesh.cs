// Stand-in for the Unity engine: meshes, kept as plain arrays.
using System;
using System.Linq;

namespace UnityEngine;

public sealed class Mesh : Object {
	Vector3[] m_Vertices = new Vector3[0];
	Vector2[] m_UV = new Vector2[0];
	int[] m_Triangles = new int[0];
	Bounds m_Bounds;

	// Getters return copies, as Unity's. Setting vertices recalculates the bounds; a vertex array
	// shorter than the triangles need is refused with an error, as Unity does.
	public Vector3[] vertices {
		get => (Vector3[])m_Vertices.Clone();
		set {
			if (m_Triangles.Any(i => i >= value.Length)) {
				Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array.");
				return;
			}
			m_Vertices = (Vector3[])value.Clone();
			if (m_UV.Length > 0) Array.Resize(ref m_UV, m_Vertices.Length);
			RecalculateBounds();
		}
	}

	public int vertexCount => m_Vertices.Length;

	// One entry per vertex, or none.
	public Vector2[] uv {
		get => (Vector2[])m_UV.Clone();
		set {
			if (value.Length != 0 && value.Length != m_Vertices.Length) {
				Debug.LogError("Mesh.uv is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
				value = new Vector2[0];
			}
			m_UV = (Vector2[])value.Clone();
		}
	}

	// One submesh: nothing here makes more.
	public int subMeshCount => 1;

	public int[] triangles {
		get => (int[])m_Triangles.Clone();
		set {
			if (value.All(i => i >= 0 && i < m_Vertices.Length)) m_Triangles = (int[])value.Clone();
			else Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
		}
	}

	public Bounds bounds => m_Bounds;

	public void RecalculateBounds() {
		Bounds b = new Bounds(m_Vertices.Length > 0 ? m_Vertices[0] : Vector3.zero, Vector3.zero);
		foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
		m_Bounds = b;
	}

	// Normals only serve drawing, which nothing here does.
	public void RecalculateNormals() { }

	public void Clear() {
		m_Vertices = new Vector3[0];
		m_UV = new Vector2[0];
		m_Triangles = new int[0];
		m_Bounds = default;
	}
}
