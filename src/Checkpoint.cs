using System;
using UnityEngine;

/// <summary>
/// A gate in the level. The rider passing it snapshots the run's counters and makes it the point
/// the bike respawns at.
/// </summary>
public class Checkpoint : MonoBehaviour {
	/// <summary>
	/// The player's time here less the ghost's, when the ghost passed first.
	/// </summary>
	public static Action<float> DisplayTimeDifference;
	/// <summary>
	/// Raised on the first pass of each checkpoint.
	/// </summary>
	public static Action<Checkpoint> FirstCheckPointPassed;
	public static Action<Transform> CheckPointSpawned;
	public static Action<Transform> CheckPointPassed;
	public static Action<Transform> CheckPointDestroyed;
	/// <summary>
	/// The last checkpoint passed; null until the first, when the bike respawns at the start.
	/// </summary>
	public static Transform lastPoint;

	private bool passed;
	private float ghostTime = -1;

	// Raised in Start, after every Awake of the level, so the finish is known to the progress bar.
	void Start () {
		if (CheckPointSpawned != null) {
			CheckPointSpawned (transform);
		}
	}

	void OnDestroy () {
		if (CheckPointDestroyed != null) {
			CheckPointDestroyed (transform);
		}
	}

	// The player's rider carries the "Player" tag on its hips; the ghost only has its time taken.
	void OnTriggerEnter (Collider c) {
		if (c.CompareTag ("Player")) {
			if (!this.passed) {
				this.passed = true;
				lastPoint = transform;
				GameValues.LogCheckpoint ();
				if (CheckPointPassed != null) {
					CheckPointPassed (transform);
				}
				if (FirstCheckPointPassed != null) {
					FirstCheckPointPassed (this);
				}
				if (this.ghostTime >= 0 && DisplayTimeDifference != null) {
					DisplayTimeDifference (LevelInfo.Instance.GetTimeUsed () - this.ghostTime);
				}
			}
		} else if (this.ghostTime < 0) {
			GhostPlayer ghost = c.GetComponentInParent<GhostPlayer> ();
			if (ghost != null && ghost.enabled) {
				this.ghostTime = LevelInfo.Instance.GetTimeUsed ();
			}
		}
	}

	/// <summary>
	/// Called when the checkpoint hint closes; the gate shows nothing of its own for it.
	/// </summary>
	public void EndTutorial () {
	}
}
