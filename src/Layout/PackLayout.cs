using System;
using UnityEngine;
using UnityEngine.UI;
using static LayoutKit;

/// <summary>
/// The single-player screen built in code: a postcard per pack on the board, each with its level
/// scroll, level card and locked face, and the level button template that the scrolls clone.
/// Buttons are named after the pack: "Pack2" (cover), "Pack2Back", "Pack2Unlock", "Pack2Play"
/// (the centred level).
/// </summary>
public static class PackLayout {
	public static SinglePlayerScreen Build(Transform parent, Transform cameraParent){
		GameObject g = Child (parent, "SinglePlayerScreen", typeof(SinglePlayerScreen), typeof(LevelImages));
		SinglePlayerScreen screen = g.GetComponent<SinglePlayerScreen> ();
		g.GetComponent<LevelImages> ().packs = Array.ConvertAll (GameLevelData.packs, p => new LevelImages.PackImages {
			sprites = Array.ConvertAll (p.levels, l => new Sprite { name = l.imagePath })
		});

		LevelButton button = Child (Templates (g.transform), "LevelButton", typeof(RectTransform), typeof(LevelButton)).GetComponent<LevelButton> ();
		Child (button.transform, "Level", typeof(Button), typeof(Image));
		button.lockImage = Image (button.transform, "Lock");

		screen.postcards = new PostCard[GameLevelData.packs.Length];
		for (int p = 0; p < screen.postcards.Length; p++) {
			screen.postcards [p] = Card (g.transform, cameraParent, p, button.gameObject);
		}
		return screen;
	}

	static PostCard Card(Transform board, Transform cameraParent, int p, GameObject buttonPrefab){
		string n = "Pack" + (p + 1);
		// The card's own group comes first, so GetComponentInChildren finds it.
		PostCard card = Child (board, n + "Card", typeof(CanvasGroup), typeof(PostCard)).GetComponent<PostCard> ();
		Transform t = card.transform;
		t.localPosition = new Vector3 (p * 4f - 8f, 0f, 0f);
		card.pack = p;
		card.cameraParent = cameraParent;
		card.moveCurve = AnimationCurve.EaseInOut (0, 0, 1, 1);
		card.background = Image (t, "Background");

		UnlockedPostcard unlocked = card.unlockedPostcard = Add<UnlockedPostcard> (t, "Unlocked");
		unlocked.buttonPrefab = buttonPrefab;
		unlocked.scrollgroup = Add<CanvasGroup> (unlocked.transform, "Scroll");
		Transform s = unlocked.scrollgroup.transform;
		Button (s, n + "Play", unlocked.UnlockedCardClicked);
		unlocked.levelDisplay = Display (s);
		// A 1200 wide view: button i (at 600+300*i) is centred with the holder at -300*i, which is
		// stop i/(n-1) of the 300*(n-1) that a 600+(n+1)*300 wide holder hides beyond the view.
		unlocked.scrollRect = Add<ScrollRect> (s, "Levels");
		unlocked.scrollRect.vertical = false;
		unlocked.scrollRect.GetComponent<RectTransform> ().sizeDelta = new Vector2 (1200f, 400f);
		unlocked.scrollRect.content = unlocked.scrollHolder = Add<RectTransform> (unlocked.scrollRect.transform, "Holder");

		LockedPostCard locked = card.lockedPostcard = Add<LockedPostCard> (t, "Locked");
		locked.medalsNeededText = Text (locked.transform, "MedalsNeeded");
		locked.myCover = Image (locked.transform, "Cover");
		locked.medalAlert = Image (locked.transform, "MedalAlert").gameObject;
		Button (locked.transform, n + "Unlock", card.UnlockClicked);
		card.lockedPostcardTop = Add<LockedPostCardTop> (t, "LockedTop");
		card.progressTxt = Text (t, "Progress");
		card.cancelArea = Button (t, n + "Back", card.BackClick).gameObject;

		Button cover = Button (t, n, card.CoverClick);
		card.cover = cover.gameObject.AddComponent<Image> ();
		card.cover.sprite = new Sprite ();
		card.coverGroup = cover.gameObject.AddComponent<CanvasGroup> ();
		return card;
	}

	static LevelDisplay Display(Transform parent){
		LevelDisplay d = Add<LevelDisplay> (parent, "LevelDisplay");
		Transform t = d.transform;
		d.levelName = Text (t, "LevelName");
		d.levelImage = Image (t, "LevelImage");
		d.trophy1 = Image (t, "Trophy1");
		d.trophy2 = Image (t, "Trophy2");
		d.trophy3 = Image (t, "Trophy3");
		d.trophyText1 = Text (t, "TrophyText1");
		d.trophyText2 = Text (t, "TrophyText2");
		d.trophyText3 = Text (t, "TrophyText3");
		d.bestTime = Text (t, "BestTime");
		d.trophy1Sprite = new Sprite ();
		d.trophy2AirSprite = new Sprite ();
		d.trophy2BackFlipSprite = new Sprite ();
		d.trophy2CollectSprite = new Sprite ();
		d.trophy2FrontFlipSprite = new Sprite ();
		d.trophy3Sprite = new Sprite ();
		return d;
	}
}
