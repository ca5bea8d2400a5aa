using UnityEngine;

/// <summary>
/// The game camera's tutorial fade: while enabled, the screen darkens but for a spot of radius
/// (a fraction of the screen) at spotCenter (viewport units, y from the top).
/// </summary>
public class SpotLightControl : MonoBehaviour {
	public float radius;
	public Vector2 spotCenter;
}
