using UnityEngine;

/// <summary>
/// The rider on the bike. The hips carry the "Player" tag while riding; the camera follows
/// cameraFollowPoint after a crash.
/// </summary>
public class Ragdoll : MonoBehaviour {
	public Rigidbody hips;
	public Rigidbody cameraFollowPoint;
}
