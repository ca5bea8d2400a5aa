// Stand-in for the Unity engine: cameras and canvases, kept as plain state; no drawing.
namespace UnityEngine;

public class Camera : Behaviour {
	public float fieldOfView = 60;

	public float aspect => (float)Screen.width / Screen.height;

	// x and y from 0 to 1 across the view, z the distance in front of the camera.
	public Vector3 WorldToViewportPoint(Vector3 position) {
		Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
		float h = p.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		return new Vector3(p.x / (h * aspect) * 0.5f + 0.5f, p.y / h * 0.5f + 0.5f, p.z);
	}
}

public class Canvas : Behaviour {
	public Camera worldCamera;
}

public class CanvasGroup : Behaviour {
	public float alpha = 1;
	public bool interactable = true;
	public bool blocksRaycasts = true;
}
