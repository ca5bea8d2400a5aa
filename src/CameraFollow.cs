using UnityEngine;

/// <summary>
/// Keeps the game camera behind its target, drawing back as the bike speeds up. With lookAt set
/// (the end board) it goes to the target itself and looks at lookAt.
/// </summary>
public class CameraFollow : MonoBehaviour {
	public Transform target;
	public Transform lookAt;
	public float targetSpeed;
	public Vector3 offset = new Vector3 (0, 2, -10);

	void LateUpdate () {
		if (this.target != null) {
			Move (Time.deltaTime * 3);
		}
	}

	public void SnapToPosition () {
		Move (1);
	}

	private void Move (float amount) {
		Vector3 goal = this.lookAt != null ? this.target.position : this.target.position + this.offset + Vector3.back * this.targetSpeed * 0.2f;
		transform.position = Vector3.Lerp (transform.position, goal, amount);
		transform.LookAt (this.lookAt != null ? this.lookAt : this.target);
	}
}
