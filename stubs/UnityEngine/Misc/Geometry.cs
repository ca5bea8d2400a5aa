// Stand-in for the Unity engine: rectangles (their size) and bounding boxes.
namespace UnityEngine;

/// <summary>
/// Size only; Unity's Rect also has an x and y.
/// </summary>
public struct Rect {
	public float width, height;

	public Vector2 size => new Vector2(width, height);
}

public struct Bounds {
	public Vector3 center, extents;

	public Bounds(Vector3 center, Vector3 size) {
		this.center = center;
		this.extents = size * 0.5f;
	}

	public Vector3 min => center - extents;
	public Vector3 max => center + extents;

	public void SetMinMax(Vector3 min, Vector3 max) {
		extents = (max - min) * 0.5f;
		center = min + extents;
	}

	public void Encapsulate(Vector3 point) {
		SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
	}
}
