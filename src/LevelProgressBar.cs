using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Keeps one bar marker per bike and per checkpoint, driven only by static events. MyAwake must run
/// before anything spawns, or those markers are never created.
/// </summary>
public class LevelProgressBar : MonoBehaviour
{

	private Transform finishTransform; //transform of the finish line, for setting the right length to the bar
	public RectTransform bar; //height of the bar to spawn objects next to
	public GameObject pointerPrefab; //prefab of the look of characters (just an image)
	public Transform playerHolder; //object that will be the parent of bikers
	public Transform checkpointHolder; //parent object of checkpoints
	public GameObject checkpointPrefab; //checkpoint image
	public Sprite[] playerSprites; //list of avaialbe sprites to display on the bar
	private int spritePos = 0; //just incrememnts and overflows to set the next player to a different color
	List<LevelProgressBarTracker> pointers = new List<LevelProgressBarTracker>(); //list of current bikers
	List<LevelProgressBarCheckpoint> checkpoints = new List<LevelProgressBarCheckpoint>(); //list of checkpoints

	//subscribe to events
	public void MyAwake ()
	{
		// These events are static and outlive this object, so OnDestroy removes every handler
		// added here.
		BikeRespawner.BikeSpawned += AddBike;
		BikeRespawner.BikeDestroyed += RemoveBike;
		BikeRespawner.BikeSetToPlayer += BikeSetToPlayer;
		Checkpoint.CheckPointSpawned += AddCheckpoint;
		Checkpoint.CheckPointPassed += PassedCheckpoint;
		Checkpoint.CheckPointDestroyed += RemoveCheckpoint;
		Finish.FinishSpawned += SetFinish;
	}

	void AddCheckpoint (Transform obj)
	{
		GameObject mod = GameObject.Instantiate (checkpointPrefab);
		mod.transform.SetParent (checkpointHolder, false);



		LevelProgressBarCheckpoint addable = mod.GetComponent<LevelProgressBarCheckpoint> ();
		addable.SetTransformToTrack (obj);
		// Checkpoints are placed once, here, and never moved by Update. Placement reads the finish
		// position, so the finish must already have spawned.
		addable.SetFinshTransform (finishTransform);
		addable.UpdateProgress (bar.rect.size.x);

		checkpoints.Add (addable);
	}

	void PassedCheckpoint (Transform obj)
	{
		// Markers are matched by reference to the level transform. Only the first match is
		// handled.
		for (int i = 0; i < checkpoints.Count; i++) {
			if (checkpoints [i].GetTrackedTransform () == obj) {
				checkpoints [i].SetPassed ();
				return;
			}
		}
	}

	void RemoveCheckpoint (Transform obj)
	{
		for (int i = 0; i < checkpoints.Count; i++) {
			if (checkpoints [i].GetTrackedTransform () == obj) {
				LevelProgressBarCheckpoint marker = checkpoints [i];
				// Returning right after Remove keeps the loop from running over the shortened
				// list.
				checkpoints.Remove (marker);
				Destroy (marker.gameObject);
				return;
			}
		}
	}

	void OnDestroy ()
	{
		//unsubscribe to events
		BikeRespawner.BikeSpawned -= AddBike;
		BikeRespawner.BikeDestroyed -= RemoveBike;
		BikeRespawner.BikeSetToPlayer -= BikeSetToPlayer;
		Checkpoint.CheckPointSpawned -= AddCheckpoint;
		Checkpoint.CheckPointPassed -= PassedCheckpoint;
		Checkpoint.CheckPointDestroyed -= RemoveCheckpoint;
		Finish.FinishSpawned -= SetFinish;
	}

	//event called when the finish is spawned
	void SetFinish (Transform t)
	{
		this.finishTransform = t;

		// Bikes added before the finish spawned get it here. Checkpoints are not given it again.
		for (int i = 0; i < pointers.Count; i++) {
			pointers [i].SetFinshTransform (t);
		}
	}



	//event called when one of the bikers joins the game
	void BikeSetToPlayer (Transform t)
	{
		for (int i = 0; i < pointers.Count; i++) {
			if (pointers [i].GetTrackedTransform () == t) {
				pointers [i].SetToPlayer ();
				return;
			}
		}
		
	}

	//event when another bike spawns into the game
	void AddBike (Transform t)
	{
		GameObject mod = GameObject.Instantiate (pointerPrefab);
		mod.transform.SetParent (playerHolder, false);

		LevelProgressBarTracker addable = mod.GetComponent<LevelProgressBarTracker> ();
		// Sprites are handed out in turn: with 3 sprites, bikes get 0, 1, 2, 0, ... playerSprites
		// must not be empty.
		addable.SetTransformToTrack (t, playerSprites [spritePos]);
		spritePos = (spritePos + 1) % playerSprites.Length;

		// May still be null here; SetFinish fills it in for existing markers later.
		addable.SetFinshTransform (finishTransform);

		pointers.Add (addable);
	}

	//an existing biker leaves the game
	void RemoveBike (Transform t)
	{
		for (int i = 0; i < pointers.Count; i++) {
			if (pointers [i].GetTrackedTransform () == t) {
				LevelProgressBarTracker pt = pointers [i];

				pointers.Remove (pt);
				Destroy (pt.gameObject);
				return;
			}
		}
	}

	private void Update ()
	{

		for (int i = 0; i < pointers.Count; i++) {
			// Bar width is read every frame, so bikes follow a resized bar.
			pointers [i].UpdateProgress (bar.rect.size.x);
		}
	}
}
