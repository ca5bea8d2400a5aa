using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class LevelSelectTests {
	static GameLevelData.Pack pack1 => GameLevelData.packs [0];

	static MenuManager Enter () {
		MenuManager m = World.Boot ();
		m.ShowSinglePlayerScreen (false);
		World.Run (1.5f);
		return m;
	}

	// A level button of the card's scroll, clicked as a finger would; then the scroll settles.
	static void ClickLevel (PostCard card, int level) {
		foreach (LevelButton b in card.unlockedPostcard.scrollHolder.GetComponentsInChildren<LevelButton> ()) {
			if (b.levelDetails == GameLevelData.packs [card.pack].levels [level]) {
				b.GetComponentInChildren<Button> ().OnPointerClick (new PointerEventData ());
			}
		}
		World.Run (3f);
	}

	[Fact]
	public void Browse () {
		MenuManager m = Enter ();
		PostCard card = m.singlePlayerScreen.postcards [0];
		Assert.Empty (UnityEngine.Object.FindObjectsOfType<LevelButton> ());
		World.Click ("Pack1");
		World.Run (1f);
		LevelDisplay d = card.unlockedPostcard.levelDisplay;
		Assert.Equal ("1. The Adventure Begins", d.levelName.text);
		Assert.Equal (new[] { "Finish", "???", "???", "--:--:--" }, new[] { d.trophyText1.text, d.trophyText2.text, d.trophyText3.text, d.bestTime.text });
		LevelButton[] buttons = card.unlockedPostcard.scrollHolder.GetComponentsInChildren<LevelButton> ();
		Assert.Equal (15, buttons.Length);
		foreach (LevelButton b in buttons) {
			bool first = b.levelDetails == pack1.levels [0];
			Assert.Equal (!first, b.ShowingLocked ());
			Assert.Equal (first ? 1f : 0.6f, b.GetComponentInChildren<Button> ().GetComponent<Image> ().color.r, 3);
		}
		Assert.Equal ("0/45", card.progressTxt.text);

		// Trophies for levels 1 and 2, then Continue on the end board: the pack comes back shown,
		// scrolls to the first level newly opened, level 2 with its best time, and opens level 3.
		pack1.levels [0].SetCompletedTrophy1 ();
		pack1.levels [1].SetCompletedTrophy1 ();
		pack1.levels [1].SetBestTime (72.25f);
		GameValues.levelDetails = pack1.levels [1];
		m.ShowSinglePlayerScreen (true);
		World.Run (3f);
		Assert.Equal ("2/45", card.progressTxt.text);
		Assert.Equal (pack1.levels [1].name, d.levelName.text);
		Assert.Equal ("01:12:25", d.bestTime.text);
		Assert.False (Array.Find (buttons, b => b.levelDetails == pack1.levels [2]).ShowingLocked ());

		// An off-centre level is scrolled to; a locked one in the centre does nothing.
		ClickLevel (card, 3);
		Assert.Equal (pack1.levels [3].name, d.levelName.text);
		ClickLevel (card, 3);
		Assert.Same (pack1.levels [1], GameValues.levelDetails);
		Assert.False (m.gameScreen.gameObject.activeSelf);

		// The centred unlocked level starts from the card's button.
		World.MakeTrack (pack1.levels [2].levelPrefabs [0]);
		ClickLevel (card, 2);
		World.Click ("Pack1Play");
		World.Run (1f);
		Assert.Same (pack1.levels [2], GameValues.levelDetails);
		Assert.True (m.gameScreen.gameObject.activeSelf);
	}

	[Fact]
	public void UnlockPack () {
		MenuManager m = Enter ();
		PostCard card = m.singlePlayerScreen.postcards [1];
		LockedPostCard locked = card.lockedPostcard;
		Assert.Equal ("20 Medals to unlock", locked.medalsNeededText.text);
		Assert.False (locked.medalAlert.activeSelf);

		// Too few medals: the message, and the card goes back to the board.
		World.Click ("Pack2");
		World.Run (1f);
		World.Click ("Pack2Unlock");
		World.Run (1f);
		Assert.Equal ("More Medals Needed", Assert.Single (AVMsgBox.Open).title);
		Assert.Same (m.singlePlayerScreen.transform, card.transform.parent);
		AVMsgBox.Answer (AVMsgBoxResponse.OK);

		// Back with no card shown goes to the title; coming back, the alert shows at 20 medals.
		SaveData.Medals = 20;
		m.BackPressed ();
		World.Run (1.5f);
		Assert.True (m.titleScreen.gameObject.activeSelf);
		World.Click ("SinglePlayer");
		World.Run (1.5f);
		Assert.True (locked.medalAlert.activeSelf);

		// Enough medals: the pack unlocks, its level buttons are built and its first level opens.
		World.Click ("Pack2");
		World.Run (1f);
		World.Click ("Pack2Unlock");
		World.Run (1.5f);
		Assert.True (SaveData.UnlockedPack (1));
		Assert.False (locked.gameObject.activeSelf);
		LevelButton[] buttons = card.unlockedPostcard.scrollHolder.GetComponentsInChildren<LevelButton> ();
		Assert.Equal (15, buttons.Length);
		Assert.Single (buttons, b => !b.ShowingLocked () && b.levelDetails == GameLevelData.packs [1].levels [0]);
		Assert.Equal (GameLevelData.packs [1].levels [0].name, card.unlockedPostcard.levelDisplay.levelName.text);

		// Back returns the shown card to the board.
		m.BackPressed ();
		World.Run (1f);
		Assert.Same (m.singlePlayerScreen.transform, card.transform.parent);
		Assert.True (m.singlePlayerScreen.gameObject.activeSelf);
	}

	[Fact]
	public void AFinishedPackDoesNotOpenTheNext () {
		World.Reset ();
		GameLevelData.SetLevelIDS ();
		foreach (LevelDetails l in pack1.levels) {
			l.SetCompletedTrophy1 ();
		}
		Assert.False (GameLevelData.packs [1].levels [0].UnlockedLevel ());
	}

	[Fact]
	public void ProgressIsTheFirstUnfinishedLevel () {
		World.Reset ();
		GameLevelData.SetLevelIDS ();
		Assert.Equal (0, GameLevelData.GetPlayerProgressThroughPack (0));
		pack1.levels [0].SetCompletedTrophy1 ();
		pack1.levels [1].SetCompletedTrophy1 ();
		Assert.Equal (2, GameLevelData.GetPlayerProgressThroughPack (0));

		// With every level finished it reads 0 again.
		foreach (LevelDetails l in pack1.levels) {
			l.SetCompletedTrophy1 ();
		}
		Assert.Equal (0, GameLevelData.GetPlayerProgressThroughPack (0));
	}

	[Fact]
	public void SnapsToTheNearestElement () {
		World.Reset ();
		// A 1200 wide view over 1600 of content: three stops, at 0, -200 and -400.
		ScrollRect scroll = new GameObject ("Scroll", typeof(ScrollRect)).GetComponent<ScrollRect> ();
		scroll.GetComponent<RectTransform> ().sizeDelta = new Vector2 (1200, 100);
		scroll.content = new GameObject ("Content", typeof(RectTransform)).GetComponent<RectTransform> ();
		scroll.content.SetParent (scroll.transform, false);
		scroll.content.sizeDelta = new Vector2 (1600, 100);
		SnapScrollToNearest snap = scroll.gameObject.AddComponent<SnapScrollToNearest> ();
		snap.elements = 3;
		int reached = 0;
		snap.ReachedTarget += () => reached++;

		// Halfway between two stops the lower one wins.
		scroll.content.anchoredPosition = new Vector2 (-100, 0);
		Assert.Equal (0, snap.GetCurrentElement ());
		scroll.content.anchoredPosition = new Vector2 (-101, 0);
		Assert.Equal (1, snap.GetCurrentElement ());

		snap.InstantMoveTo (0);
		snap.ScrollTo (2);
		World.Run (3f);
		Assert.Equal (2, snap.GetCurrentElement ());
		Assert.Equal (1, reached);

		// A drag cancels a pending scroll but still tells the listeners.
		snap.ScrollTo (0);
		snap.DragBegan ();
		Assert.Equal (2, reached);
		World.Run (1f);
		Assert.Equal (2, snap.GetCurrentElement ());
	}
}
