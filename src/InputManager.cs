using UnityEngine;

public delegate void TouchSwipeEventHandler (object sender, Swipe.SwipeDirection direction);

/// <summary>
/// Turns touches into swipes. A swipe is a touch that ends at least a tenth of the screen width
/// away from where it began, moving more sideways than up or down. It lives on MenuManager's
/// touch handler, so disabling that object stops swipes.
/// </summary>
public class InputManager : MonoBehaviour {
	private static InputManager mInstance;

	public static InputManager Instance {
		get {
			if (mInstance == null) {
				mInstance = FindObjectOfType<InputManager> ();
			}
			return mInstance;
		}
	}

	public event TouchSwipeEventHandler TouchSwipe;

	private Vector2 startPosition;

	void Awake () {
		mInstance = this;
	}

	void Update () {
		Touch[] touches = Input.touches;
		if (touches.Length == 0) {
			return;
		}
		// Only the first finger swipes.
		Touch touch = touches [0];
		if (touch.phase == TouchPhase.Began) {
			this.startPosition = touch.position;
		} else if (touch.phase == TouchPhase.Ended) {
			Vector2 move = touch.position - this.startPosition;
			if (Mathf.Abs (move.x) >= Screen.width * 0.1f && Mathf.Abs (move.x) > Mathf.Abs (move.y) && TouchSwipe != null) {
				TouchSwipe (this, move.x < 0 ? Swipe.SwipeDirection.Left : Swipe.SwipeDirection.Right);
			}
		}
	}
}
