/*
 * Runs a level-pack postcard that flies from its board slot to a camera-parented spot to show its
 * level scroller, then flies back. The showing and moving flags guard clicks, so CoverClick and
 * BackClick do nothing while a move coroutine runs. The static cardShown and cardRemoved events
 * make the other cards drop input while one card is shown. A locked pack shows a greyed cover and
 * a locked overlay. UnlockClicked compares SaveData.Medals with the pack's requirement, then
 * Unlock cross-fades the cover to swap in the unlocked view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Magic;

public class PostCard : MonoBehaviour
{
	public const float TRANSITION_TIME = 0.5f;

	public Vector3 targetPosition = new Vector3(0f, 0f, 6f);
	private bool showing = false;
	public static System.Action<PostCard> cardShown;
	public static System.Action cardRemoved;
	/// <summary>
	/// Index into GameLevelData.packs and the key for SaveData unlock checks.
	/// </summary>
	public int pack = 0;
	/// <summary>
	/// Home pose captured in Awake, in startParent's local space; BackClick and ResetPosition
	/// restore it.
	/// </summary>
	private Vector3 startPosition;
	private Quaternion startRotation;
	private Transform startParent;
	public Transform cameraParent;

	public Image cover;
	public CanvasGroup coverGroup;
	private CanvasGroup canvasGroup;
	public Image background;
	public GameObject cancelArea;
	public AnimationCurve moveCurve;

	[Header("Locked bits")]
	public UnlockedPostcard unlockedPostcard;
	public LockedPostCard lockedPostcard;
	public LockedPostCardTop lockedPostcardTop;
	public Text progressTxt;

	private void Awake()
	{
		startPosition = transform.localPosition;
		startRotation = transform.localRotation;
		startParent = transform.parent;
		// These events are static, so every card hears every other card being shown or removed.
		// OnDestroy removes these handlers again.
		cardShown += CardShown;
		cardRemoved += CardRemoved;
		canvasGroup = GetComponentInChildren<CanvasGroup>();

		if(SaveData.UnlockedPack(pack))
		{
			unlockedPostcard.SetUp(pack);
		}

		if(!SaveData.UnlockedPack(pack))
		{
			// Locked covers are dimmed to 60% RGB with alpha kept; Unlock restores full
			// brightness.
			Color c = cover.color;
			c.r = 0.6f;
			c.g = 0.6f;
			c.b = 0.6f;
			cover.color = c;
		}

		cancelArea.SetActive(false);
		lockedPostcard.gameObject.SetActive(!SaveData.UnlockedPack(pack));
		lockedPostcardTop.gameObject.SetActive(!SaveData.UnlockedPack(pack));
		unlockedPostcard.gameObject.SetActive(SaveData.UnlockedPack(pack));

		// Drawing the locked top last keeps it above the other children.
		lockedPostcardTop.transform.SetAsLastSibling();

		unlockedPostcard.SetCardInactive();
	}

	private void OnDestroy()
	{
		cardShown -= CardShown;
		cardRemoved -= CardRemoved;
	}

	private bool moving = false;

	private void OnEnable()
	{
		lockedPostcard.Setup(GameLevelData.packs[pack], cover);
		if(SaveData.UnlockedPack(pack))
		{
			progressTxt.gameObject.SetActive(true);
			int medals = GameLevelData.packs[pack].GetMedalsEarned();
			// The progress text uses a fixed denominator of 45 whatever the pack holds.
			progressTxt.text = medals + "/45";
		}
		else
		{
			progressTxt.gameObject.SetActive(false);
		}
	}

	public void UnlockClicked()
	{
		if(!SaveData.UnlockedPack(pack))
		{
			if(SaveData.Medals >= GameLevelData.packs[pack].medalsNeeded)
			{
				SaveData.UnlockPack(pack);
				StartCoroutine(Unlock());
			} else
			{
				AVMsgBox.Show("More Medals Needed", "Replay levels and complete bonus objectives to get more medals!", AVMsgBoxType.OK);
				ReturnToBoard();
			}
		}
	}

	private IEnumerator Unlock()
	{
        AudioManager.Instance.PlaySound(AudioManager.Instance.postcardUnlock, false, 1f);
		float time = 0f;

		Color c = cover.color;
		cover.gameObject.SetActive(true);
		// Alpha rises at 3 per second, about a third of a second, and may pass 1 on the last frame
		// before being set to exactly 1.
		while(time < 1f)
		{
			time += Time.deltaTime * 3f;
			coverGroup.alpha = time;
			yield return new WaitForEndOfFrame();
		}
		coverGroup.alpha = 1f;
		lockedPostcard.gameObject.SetActive(false);
		unlockedPostcard.gameObject.SetActive(true);
		unlockedPostcard.SetUp(pack);
		unlockedPostcard.SetCardActive(this);

		lockedPostcardTop.AnimateOut();

		// Second pass fades the cover back out to reveal the freshly set-up unlocked view.
		time = 0f;

		cover.gameObject.SetActive(true);
		while (time < 1f)
		{
			time += Time.deltaTime * 3f;
			if(time > 1f)
			{
				time = 1f;
			}
			coverGroup.alpha = 1f - time;
			yield return new WaitForEndOfFrame();
		}

		// c was copied before the fades, so only its RGB changes here, undoing the Awake dimming.
		c.r = 1f;
		c.g = 1f;
		c.b = 1f;

		coverGroup.alpha = 0f;
		cover.gameObject.SetActive(false);
		cover.color = c;
	}

	private void CardShown(PostCard card)
	{
		// The shown card sets showing before raising the event, so only the other cards lose
		// input.
		if (!showing)
		{
			canvasGroup.interactable = false;
			canvasGroup.blocksRaycasts = false;
		}
	}
	private void CardRemoved()
	{
		// Every card regains input, including the one heading back to the board.
		canvasGroup.interactable = true;
		canvasGroup.blocksRaycasts = true;
	}

	public void EnableInput()
	{
		canvasGroup.interactable = true;
		canvasGroup.blocksRaycasts = true;
	}

	public void DisableInput()
	{
		canvasGroup.interactable = false;
		canvasGroup.blocksRaycasts = false;
	}

	public void ResetPosition()
	{
		// Instant return with no animation and no cardRemoved event; it does nothing unless the
		// card is shown.
		if (showing)
		{
			Debug.Log("Reset", gameObject);
			showing = false;
			transform.parent = startParent;
			transform.localPosition = startPosition;
			transform.localRotation = startRotation;
			cancelArea.SetActive(false);
			unlockedPostcard.SetCardInactive();
			coverGroup.alpha = 1f;
			cover.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Instant counterpart to CoverClick. The unlocked view's SnapToShown may start an auto-scroll
	/// to newly unlocked levels.
	/// </summary>
	public void SnapToShown()
	{
		showing = true;
		transform.parent = cameraParent;
		transform.localPosition = targetPosition;
		transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		cancelArea.SetActive(true);
		coverGroup.alpha = 0f;
		cover.gameObject.SetActive(false);
		unlockedPostcard.SnapToShown();
		unlockedPostcard.SetCardActive(this);
		
		if (cardShown != null) { cardShown(this); }
	}

	public void ReturnToBoard()
	{
		BackClick();
	}

	public void BackClick()
	{
		if(moving)
			return;
		showing = false;
		// Setting transform.parent keeps the world pose, so the move starts from where the card
		// visibly is and ends at startPosition in startParent's space.
		if (cardRemoved != null) { cardRemoved(); }
		transform.parent = startParent;
		StartCoroutine(MoveToPosition(startPosition, startRotation, true));
		unlockedPostcard.SetCardInactive();
		cancelArea.SetActive(false);
	}

	public void MoveToCamera()
	{
		CoverClick();
	}

	public void CoverClick()
	{
		if (showing || moving)
			return;
		showing = true;
		if (cardShown != null) { cardShown(this); }
		AudioManager.Instance.PlaySound(AudioManager.Instance.postcardSelect, false, 1f);
		
		// Reparenting before the coroutine means it captures the start pose in cameraParent's
		// local space, matching targetPosition.
		transform.parent = cameraParent;
		StartCoroutine(MoveToPosition(targetPosition, Quaternion.identity, false));
		cancelArea.SetActive(true);
		unlockedPostcard.SetCardActive(this);
	}

	/// <summary>
	/// Time runs at 2 per second, so a move takes 0.5 s, matching TRANSITION_TIME. moveCurve shapes
	/// the motion, while the cover alpha follows time linearly.
	/// </summary>
	private IEnumerator MoveToPosition(Vector3 position, Quaternion rotation, bool fadeCoverIn)
	{
		moving = true;

		if (fadeCoverIn)
		{
			coverGroup.alpha = 1f;
			cover.gameObject.SetActive(true);
		} 

		float time = 0f;
		Vector3 startPos = transform.localPosition;
		Quaternion startRot = transform.localRotation;

		while (time < 1f)
		{
			time += Time.deltaTime * 2f;
			if(time > 1f)
			{
				time = 1f;
			}
			float t = moveCurve.Evaluate(time);
			transform.localPosition = Vector3.Lerp(startPos, position, t);
			transform.localRotation = Quaternion.Lerp(startRot, rotation, t);
			if (fadeCoverIn)
			{
				coverGroup.alpha = time;
			}
			else
			{
				coverGroup.alpha = 1f - time;
			}
			yield return new WaitForEndOfFrame();
		}

		if(fadeCoverIn)
		{
			coverGroup.alpha = 1f;
		} else
		{
			coverGroup.alpha = 0f;
			cover.gameObject.SetActive(false);
		}
		moving = false;
		// Input is re-enabled after every move, whichever direction it went.
		MenuManager.Instance.ReEnableInput();
	}

	private void Update()
	{
		// Only a shown card with an active unlocked view drives the level scroller each frame.
		if (showing)
		{
			if(unlockedPostcard.gameObject.activeSelf)
				unlockedPostcard.MyUpdate();
		}
	}
}
