/*
 * Builds the end-of-level board in code and registers it with Resources, with one armour object
 * under two paths, so later loads by those names find them. Register makes the root and its
 * CompleteLevelBoard, then passes that board to each panel builder. Those builders fill the
 * board's fields and wire their buttons to its click handlers. Each panel is a fixed-size
 * RectTransform under the canvas, with text and image children made by the LayoutKit helpers.
 * Register has to run before anything loads "completelevelboard".
 */
using System.Collections.Generic;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using static LayoutKit;

/// <summary>
/// The end-of-level board that Finish loads as "completelevelboard", built in code: the waiting
/// panel, the single, multiplayer and daily panels, the camera targets and the podium. The reward
/// rows and the coin the code instantiates are templates in an inactive holder.
/// </summary>
public static class BoardLayout {
	public static void Register(){
		GameObject g = new GameObject ("completelevelboard");
		Transform t = g.transform;
		CompleteLevelBoard board = g.AddComponent<CompleteLevelBoard> ();
		// CameraTarget sits 10 units toward -z from LookTarget and the canvas, all at height 3, so
		// a view from one to the other looks straight along +z at the canvas.
		board.cameraTarget = Point (t, "CameraTarget", new Vector3 (0, 3, -10));
		board.lookTarget = Point (t, "LookTarget", new Vector3 (0, 3, 0));
		Transform canvas = Point (t, "Canvas", new Vector3 (0, 3, 0), typeof(RectTransform), typeof(Canvas));
		// The waiting panel is a bare RectTransform whose only child is the Time text.
		board.noneFinished = Child (canvas, "Waiting", typeof(RectTransform));
		board.timeText = Text (board.noneFinished.transform, "Time");
		board.singleFinished = Single (canvas, board);
		board.multiFinished = Multi (canvas, board);
		board.dailyFinished = Daily (canvas, board);
		board.podium = Podium (t, board);
		// This runs only after every panel and the podium are attached, so whatever loads the name
		// gets the whole board.
		Resources.Register ("completelevelboard", g);
		// The armour art, whose animator the podium gives the rider's animations.
		GameObject armour = new GameObject ("Armour", typeof(Animator));
		// Both paths are registered to the same object, so a load of either path returns the same
		// object.
		Resources.Register ("Armours/Armour1", armour);
		Resources.Register ("Armours/Armour2", armour);
	}

	/// <summary>
	/// Each rect gets a fixed size and an anchored x of 0, and moves only in y; a y below 0 places
	/// it lower.
	/// </summary>
	static RectTransform Rect(Transform parent, string name, float width, float height, float y = 0){
		RectTransform r = Add<RectTransform> (parent, name);
		r.sizeDelta = new Vector2 (width, height);
		r.anchoredPosition = new Vector2 (0, y);
		return r;
	}

	static CompleteLevelSingle Single(Transform canvas, CompleteLevelBoard board){
		// The single, multiplayer and daily panels are each 800 by 600 on the same canvas.
		CompleteLevelSingle s = Rect (canvas, "Single", 800, 600).gameObject.AddComponent<CompleteLevelSingle> ();
		Transform t = s.transform;
		s.levelName = Text (t, "LevelName");
		s.levelTime = Text (t, "LevelTime");
		s.trophy1 = Image (t, "Trophy1");
		s.trophy2 = Image (t, "Trophy2");
		s.trophy3 = Image (t, "Trophy3");
		s.trophyText1 = Text (t, "TrophyText1");
		s.trophyText2 = Text (t, "TrophyText2");
		s.trophyText3 = Text (t, "TrophyText3");
		s.trophy1Sprite = Resources.Load<Sprite> ("Sprites/Trophy1");
		s.trophy2AirSprite = Resources.Load<Sprite> ("Sprites/Trophy2Air");
		s.trophy2BackFlipSprite = Resources.Load<Sprite> ("Sprites/Trophy2BackFlip");
		s.trophy2FrontFlipSprite = Resources.Load<Sprite> ("Sprites/Trophy2FrontFlip");
		s.trophy2CollectSprite = Resources.Load<Sprite> ("Sprites/Trophy2Collect");
		s.trophy3Sprite = Resources.Load<Sprite> ("Sprites/Trophy3");

		// The rewards list scrolls only vertically, and its content rect, which is also the reward
		// holder, starts 400 wide and 0 high.
		s.scrollRect = Rect (t, "Rewards", 400, 200).gameObject.AddComponent<ScrollRect> ();
		s.scrollRect.horizontal = false;
		s.rewardHolder = s.scrollRect.content = Rect (s.scrollRect.transform, "Holder", 400, 0);

		Transform templates = Templates (t);
		GameObject coin = Child (templates, "Coin");
		s.rewardPrefab = Row (templates, "Reward", coin).gameObject;
		LevelReward doubleRow = Row (templates, "DoubleReward", coin);
		// The listener is persistent, stored in the Button's onClick itself, so copies
		// instantiated from this template keep it. The plain Reward row gets no button.
		UnityEventTools.AddVoidPersistentListener (doubleRow.gameObject.AddComponent<Button> ().onClick, doubleRow.DoubleClick);
		doubleRow.title.text = "Watch a video to double";
		s.doubleRewardPrefab = doubleRow.gameObject;

		// Shown once the rewards are in.
		s.buttons = new GameObject[] {
			Button (t, "Continue", board.ContinueClick).gameObject,
			Button (t, "Retry", board.RetryClick).gameObject
		};
		foreach (GameObject b in s.buttons) {
			b.SetActive (false);
		}
		return s;
	}

	static LevelReward Row(Transform parent, string name, GameObject coin){
		LevelReward r = Rect (parent, name, 400, 40).gameObject.AddComponent<LevelReward> ();
		r.title = Text (r.transform, "Title");
		r.rewardAmount = Text (r.transform, "Amount");
		r.spawnPos = Child (r.transform, "CoinSpawn").transform;
		r.coinPrefab = coin;
		return r;
	}

	static CompleteLevelMulti Multi(Transform canvas, CompleteLevelBoard board){
		CompleteLevelMulti m = Rect (canvas, "Multi", 800, 600).gameObject.AddComponent<CompleteLevelMulti> ();
		Transform t = m.transform;
		m.title = Text (t, "Title");
		m.timeRemaining = Text (t, "TimeRemaining");
		// The time, faults and points headings go in one array. The prize heading, made inactive,
		// goes in another, so the panel can switch between the two sets.
		m.titlesToDisableOnComplete = new GameObject[] {
			Text (t, "TimeTitle", "TIME").gameObject,
			Text (t, "FaultsTitle", "FAULTS").gameObject,
			Text (t, "PointsTitle", "POINTS").gameObject
		};
		GameObject prizeTitle = Text (t, "PrizeTitle", "PRIZE").gameObject;
		prizeTitle.SetActive (false);
		m.titlesToEnableOnComplete = new GameObject[] { prizeTitle };
		m.resultSlots = new List<PlayerResult> ();
		// One position image and one result row are made for each of the MAX_PLAYERS slots. The
		// pos fields below read indices 0 to 3.
		GameObject[] pos = new GameObject[NetworkManager.MAX_PLAYERS];
		for (int i = 0; i < NetworkManager.MAX_PLAYERS; i++) {
			pos [i] = Image (t, "Pos" + (i + 1)).gameObject;
			// Rows stack 60 units apart downward: for i 0, 1 and 2, y is 0, -60 and -120.
			PlayerResult r = Rect (t, "Result" + (i + 1), 700, 50, -60 * i).gameObject.AddComponent<PlayerResult> ();
			r.position = Text (r.transform, "Position");
			r.playerName = Text (r.transform, "Name");
			r.playerTime = Text (r.transform, "Time");
			r.playerFaults = Text (r.transform, "Faults");
			r.playerPoints = Text (r.transform, "Points");
			r.prizeMoney = Text (r.transform, "Prize");
			// Each row's prize text starts hidden, like the prize heading.
			r.prizeMoney.gameObject.SetActive (false);
			// The row swells while it moves up a place and settles back.
			r.moveCurve = new AnimationCurve (new Keyframe (0, 0), new Keyframe (0.5f, 0.2f), new Keyframe (1, 0));
			m.resultSlots.Add (r);
		}
		m.pos1 = pos [0];
		m.pos2 = pos [1];
		m.pos3 = pos [2];
		m.pos4 = pos [3];
		m.continueBtn = Button (t, "Continue", board.ContinueMultiClick).gameObject;
		return m;
	}

	static CompleteLevelDaily Daily(Transform canvas, CompleteLevelBoard board){
		CompleteLevelDaily d = Rect (canvas, "Daily", 800, 600).gameObject.AddComponent<CompleteLevelDaily> ();
		Transform t = d.transform;
		d.tryAgainTxt = Text (t, "TryAgain");
		d.rewardTxt = Text (t, "Reward");
		d.distanceTxt = Text (t, "Distance");
		d.bestTxt = Text (t, "Best");
		// Markers run along a 1000 unit bar.
		RectTransform bar = Rect (t, "Bar", 1000, 20);
		// Both markers are 10 by 20 and start at anchored x 0 on the 1000-wide bar.
		d.currentMarker = Rect (bar, "Current", 10, 20);
		d.bestMarker = Rect (bar, "BestMarker", 10, 20);
		d.continueBtn = Button (t, "Continue", board.EndDailyClicked).gameObject;
		return d;
	}

	static Podium Podium(Transform parent, CompleteLevelBoard board){
		Podium p = Add<Podium> (parent, "Podium");
		Transform t = p.transform;
		// The podium stands 30 units along x from the board, with its own camera and look targets
		// 8 units apart.
		t.localPosition = new Vector3 (30, 0, 0);
		board.cameraPodiumTarget = Point (t, "CameraTarget", new Vector3 (0, 2, -8));
		board.lookPodiumTarget = Point (t, "LookTarget", new Vector3 (0, 2, 0));
		p.finishers = new Podium.Finisher[3];
		for (int i = 0; i < 3; i++) {
			// x is (i+1)/2 in integer division, times 2 for even i and -2 for odd i. For i 0 that
			// gives x 0 at height 1.5, for i 1 x -2 at 1.0, and for i 2 x 2 at 0.5. First place
			// therefore stands in the centre and highest, second on the -x side and third on the
			// +x side.
			Transform place = Point (t, "Place" + (i + 1), new Vector3 ((i + 1) / 2 * (i % 2 == 0 ? 2 : -2), 1.5f - i * 0.5f, 0));
			GameObject character = Child (place, "Character");
			Animator anim = Add<Animator> (character.transform, "Body");
			GameObject head = Child (anim.transform, "Head");
			// One Body object serves as the finisher's animator and SkinnedMeshRenderer and as the
			// parent of the head and armour attach points. The head carries the HelmetAttacher.
			p.finishers [i] = new Podium.Finisher {
				hasHelmet = true,
				name = "Place" + (i + 1),
				character = character,
				characterAnim = anim,
				player = anim.gameObject.AddComponent<SkinnedMeshRenderer> (),
				headAttachPoint = head,
				armourAttachPoint = Child (anim.transform, "Armour"),
				helm = head.AddComponent<HelmetAttacher> (),
				trophy = Child (place, "Trophy")
			};
		}
		// The way out once the podium has been seen.
		Button (t, "Finish", board.FinishClick);
		return p;
	}
}
