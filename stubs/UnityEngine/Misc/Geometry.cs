// Stand-in for the Unity engine: rectangles, bounding boxes and rays.
namespace UnityEngine;

public struct Rect {
	public float x, y, width, height;

	public Rect(float x, float y, float width, float height) {
		this.x = x; this.y = y; this.width = width; this.height = height;
	}

	public Vector2 size => new Vector2(width, height);
}

public struct Bounds {
	public Vector3 center, extents;

	public Bounds(Vector3 center, Vector3 size) {
		this.center = center;
		this.extents = size * 0.5f;
	}

	public Vector3 size => extents * 2;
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

public struct Ray {
	public Vector3 origin, direction;

	public Ray(Vector3 origin, Vector3 direction) {
		this.origin = origin;
		this.direction = direction.normalized;
	}
}
