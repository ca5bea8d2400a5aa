using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class LevelProgressBarTracker : MonoBehaviour
{

	private RectTransform rectTransform;
	private Image image;
	private Transform trackingTransform;

	//transform of finsih line
	private Transform finishTransform;



	//sprite of player icon when player has joined
	public Sprite playerDefault;

	void Awake ()
	{
		image = this.GetComponent<Image> ();
		rectTransform = this.GetComponent<RectTransform> ();
	}

	//store transform of physical biker and set the queued sprite to image
	public void SetTransformToTrack (Transform t, Sprite newIcon)
	{
		this.trackingTransform = t;
		// New bikes go first among siblings, so they draw beneath the local player.
		this.transform.SetAsFirstSibling ();

		image.sprite = newIcon;
	}

	//set image and z order so the local player
	public void SetToPlayer ()
	{
		// Last sibling draws on top, so the local player's icon stays visible over other bikes.
		this.transform.SetAsLastSibling ();
		image.sprite = playerDefault;
	}

	//get transform of object being tracked
	public Transform GetTrackedTransform ()
	{
		return trackingTransform;
	}

	//sent rherefreence of progress goal transform
	public void SetFinshTransform (Transform t)
	{
		finishTransform = t;

		
	}

	//move along the progress bar
	public void UpdateProgress (float parentWidth)
	{
		// The clamp keeps bikes behind the start or past the finish pinned to the ends of the bar.
		float progress = trackingTransform.position.x / finishTransform.position.x;

		//make its position 0 - x of parent width
		if (progress > 1) {
			progress = 1f;
		} else if (progress < 0) {
			progress = 0f;
		}



		rectTransform.anchoredPosition = new Vector2 (progress * parentWidth, 0);

	}
}
