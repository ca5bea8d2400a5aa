/// <summary>
/// A horizontal swipe: Left means the finger moved to the left.
/// </summary>
public class Swipe {
	public enum SwipeDirection {
		Left,
		Right
	}
}
