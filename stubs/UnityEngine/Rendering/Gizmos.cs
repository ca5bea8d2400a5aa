// Stand-in for the Unity engine: gizmos and Graphics.DrawMesh draw nothing but list what was drawn.
using System.Collections.Generic;

namespace UnityEngine;

public static class Gizmos {
	// One drawn shape. Line: a = from, b = to. Cube: a = centre, b = size. Sphere: a = centre and
	// radius. Positions are as given: matrix holds Gizmos.matrix at the time.
	public struct Drawing {
		public string shape;
		public Color color;
		public Matrix4x4 matrix;
		public Vector3 a, b;
		public float radius;
	}

	public static readonly List<Drawing> Drawn = new List<Drawing>();   // host's

	public static Color color = Color.white;
	public static Matrix4x4 matrix = Matrix4x4.identity;

	// Forgets what was drawn and resets colour and matrix.
	internal static void Clear() {
		Drawn.Clear();
		color = Color.white;
		matrix = Matrix4x4.identity;
	}

	static void Draw(string shape, Vector3 a, Vector3 b, float radius = 0) {
		Drawn.Add(new Drawing { shape = shape, color = color, matrix = matrix, a = a, b = b, radius = radius });
	}

	public static void DrawLine(Vector3 from, Vector3 to) => Draw("Line", from, to);
	public static void DrawCube(Vector3 center, Vector3 size) => Draw("Cube", center, size);
	public static void DrawSphere(Vector3 center, float radius) => Draw("Sphere", center, Vector3.zero, radius);
}

public static class Graphics {
	public struct Drawing {
		public Mesh mesh;
		public Matrix4x4 matrix;
		public Material material;
	}

	public static readonly List<Drawing> Drawn = new List<Drawing>();   // host's

	internal static void Clear() => Drawn.Clear();

	public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera = null, int submeshIndex = 0) {
		Drawn.Add(new Drawing { mesh = mesh, matrix = matrix, material = material });
	}
}
