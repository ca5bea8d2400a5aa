/*
 * Runs the level scroller on an unlocked postcard. SetUp builds one button per level of the pack,
 * placed 300 units apart after a 600 offset. It attaches a SnapScrollToNearest and jumps to the
 * player's progress. While the card is shown, MyUpdate finds the button nearest the scroll offset
 * plus 600, enlarges it and shows its details. SnapToShown auto-scrolls to the first button still
 * showing locked whose level is now unlocked, with input disabled. When the scroll lands,
 * FinishedScrollToUnlockTarget unlocks such buttons and re-enables input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnlockedPostcard : MonoBehaviour
{
	private SnapScrollToNearest snap;
	public LevelDisplay levelDisplay;

	[Header("Scroll buttons")]
	public GameObject buttonPrefab;
	public ScrollRect scrollRect;
	public RectTransform scrollHolder;
	public CanvasGroup scrollgroup;
	private List<LevelButton> levelButtons = new List<LevelButton>();
	public LevelButton currentLevelButton;

	public void SetUp(int pack)
	{
		LevelDetails[] levels = GameLevelData.packs[pack].levels;
		// Each call adds a new snap component and a new button set; in PostCard it runs from Awake
		// for unlocked packs or from Unlock otherwise.
		snap = scrollRect.gameObject.AddComponent<SnapScrollToNearest>();
		for (int i = 0; i < levels.Length; ++i)
		{
			GameObject g = Instantiate(buttonPrefab);
			g.transform.SetParent(scrollHolder.transform, true);
			RectTransform rt = g.GetComponent<RectTransform>();
			rt.anchoredPosition3D = new Vector3(600 + i * 300, 0f, 0f);
			rt.localScale = Vector3.one;
			rt.localRotation = Quaternion.Euler(0f, 0f, 0f);

			LevelButton button = g.GetComponent<LevelButton>();
			button.SetDetails(levels[i], snap, i);
			levelButtons.Add(button);
		}
		// Example: 15 levels make the holder 600 + 16 × 300 = 5400 wide.
		scrollHolder.sizeDelta = new Vector2(600 + (levels.Length+1)*300, scrollHolder.sizeDelta.y);
		snap.elements = levels.Length;

		snap.InstantMoveTo(GameLevelData.GetPlayerProgressThroughPack(pack));
		snap.ReachedTarget += FinishedScrollToUnlockTarget;
	}

	public void UnlockedCardClicked()
	{
		// Example: with the holder at x = -900, pos is 1500, which matches button 3 at 600 + 3 ×
		// 300. Both this and MyUpdate require at least one button.
		float pos = -scrollHolder.anchoredPosition3D.x + 600;
		int current = 0;
		float distance = Mathf.Abs(levelButtons[0].GetXPosition() - pos);
		for(int i = 1; i < levelButtons.Count; ++i)
		{
			float d = Mathf.Abs(levelButtons[i].GetXPosition() - pos);
			if(d < distance)
			{
				distance = d;
				current = i;
			}
		}
		levelButtons[current].MyClick();
	}

	private void FinishedScrollToUnlockTarget()
	{
		for (int i = 0; i < levelButtons.Count; ++i)
		{
			if (levelButtons[i].ShowingLocked() && levelButtons[i].levelDetails.UnlockedLevel())
			{
				levelButtons[i].Unlock();
			}
		}
		MenuManager.Instance.ReEnableInput();
	}

	public void SnapToShown()
	{
		levelDisplay.SetDetails(GameValues.levelDetails, true);

		for (int i = 0; i < levelButtons.Count; ++i)
		{
			if (levelButtons[i].ShowingLocked() && levelButtons[i].levelDetails.UnlockedLevel())
			{
				// Only the first qualifying button is targeted; input stays disabled until
				// ReachedTarget calls FinishedScrollToUnlockTarget.
				StartCoroutine(MoveScroll(i));
				MenuManager.Instance.DisableInput();
				return;
			}
		}
	}

	internal void SetCardInactiveNow()
	{
		scrollgroup.alpha = 0f;
	}

	internal void SetCardInactive()
	{
		if (gameObject.activeSelf)
		{
			// The coroutine writes alpha only after its first yield, so alpha is set to 1 here
			// first and the fade then runs from full.
			StartCoroutine(FadeOutScroll());
			scrollgroup.alpha = 1f;
		} else
		{
			scrollgroup.alpha = 0f;
		}
	}

	internal void SetCardActive(PostCard parent)
	{
		scrollgroup.gameObject.SetActive(true);
		scrollgroup.alpha = 0f;
		// The coroutine runs on the PostCard because Unity won't start one on an inactive object,
		// and CoverClick calls this on locked cards, whose unlocked view is inactive.
		parent.StartCoroutine(FadeInScroll());
	}

	private IEnumerator FadeInScroll()
	{
		float time = 0f;
		while(time < 1f)
		{
			time += Time.deltaTime * 3f;
			if (time > 1f) { time = 1f; }
			yield return new WaitForEndOfFrame();

			scrollgroup.alpha = time;
		}
	}

	private IEnumerator FadeOutScroll()
	{
		float time = 0f;
		while (time < 1f)
		{
			time += Time.deltaTime * 3f;
			if (time > 1f) { time = 1f; }
			yield return new WaitForEndOfFrame();

			scrollgroup.alpha = 1f - time;
		}
		scrollgroup.gameObject.SetActive(false);
	}

	private IEnumerator MoveScroll(int target)
	{
		// Waits for the card's 0.5 s move plus 0.1 s before scrolling.
		yield return new WaitForSeconds(PostCard.TRANSITION_TIME + .1f);
		snap.ScrollTo(target);
	}

	public void MyUpdate()
	{
		float pos = -scrollHolder.anchoredPosition3D.x + 600;
		int current = 0;
		float distance = Mathf.Abs(levelButtons[0].GetXPosition() - pos);
		levelButtons[0].SetScale(1f);
		for (int i = 1; i < levelButtons.Count; ++i)
		{
			float d = Mathf.Abs(levelButtons[i].GetXPosition() - pos);
			if (d < distance)
			{
				distance = d;
				current = i;
			}
			levelButtons[i].SetScale(1f);
		}

		currentLevelButton = levelButtons[current];
		// Example: distance 0 gives scale 1.3, 75 gives 1.15 and 150 gives 1.0; all other buttons
		// were reset to 1 above.
		currentLevelButton.SetScale(1f + ((150f - distance)/150f) * 0.3f);
		currentLevelButton.transform.SetAsLastSibling();
		levelDisplay.SetDetails(currentLevelButton.levelDetails, false);
	}
}
