using UnityEngine;
using UnityEngine.UI;

//this component is added to the checkpints spawned on the progress bar to represent levele checkpoints
[RequireComponent(typeof(Image))]
public class LevelProgressBarCheckpoint : MonoBehaviour {

	private RectTransform rectTransform;
	private Image image;

	//transform that represent the checkpoint in the level
	private Transform trackingTransform;


	//real world transform of the finish line for placement
	private Transform finishTransform;

	void Awake ()
	{
		image = this.GetComponent<Image> ();
		rectTransform = this.GetComponent<RectTransform> ();
	}

	//finds the trasform of the real checkpoint
	public void SetTransformToTrack (Transform t)
	{
		this.trackingTransform = t;
	}

	//the real checkpoint transform that this ui element represents
	public Transform GetTrackedTransform ()
	{
		return trackingTransform;
	}

	//called when the player passed the checkpoint to turn it red
	public void SetPassed ()
	{
		// Only RGB changes, so the image keeps its alpha.
		Color c = image.color;
		c.r = 1;
		c.g = 0;
		c.b = 0;
		image.color = c;
	}

	//recieves trnasform of the finish line tp track its progress
	public void SetFinshTransform (Transform t)
	{
		finishTransform = t;
	}

	//repeatedly called to set the anhcord position to the right percentage of the bar
	public void UpdateProgress (float parentWidth)
	{
		// Progress is the x of the checkpoint over the x of the finish. A checkpoint at x 50 with
		// the finish at x 200 gives 0.25.
		float progress = trackingTransform.position.x / finishTransform.position.x;

		//make its position 0 - x of parent width
		if (progress > 1) {
			progress = 1f;
		} else if (progress < 0) {
			progress = 0f;
		}

		// 0.25 on a 400-wide bar puts the marker 100 from its anchor.
		rectTransform.anchoredPosition = new Vector2 (progress * parentWidth, 0);

	}
}
