// The start: the host's part. It loads the game's first scene, runs frames at 60 a second and
// takes typed lines from standard input as the phone's screen would give them (see README).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

Engine.Reset ();
Scenes.Register ();
SceneManager.LoadScene (args.Length > 0 ? args [0] : "Interface");

var lines = new BlockingCollection<string> ();
new Thread (() => {
	string line;
	while ((line = Console.ReadLine ()) != null) {
		lines.Add (line);
	}
	lines.CompleteAdding ();
}) { IsBackground = true }.Start ();

var touches = new Queue<Touch[]> ();
// The first screen is up before a finger can touch it.
float until = 0.5f;
var clock = Stopwatch.StartNew ();
for (long frame = 1; ; frame++) {
	while (touches.Count == 0 && Time.unscaledTime >= until && lines.TryTake (out string line)) {
		try {
			Apply (line.Trim ().Split (' ', 2, StringSplitOptions.RemoveEmptyEntries));
		} catch (Exception ex) {
			ex = ex is TargetInvocationException ? ex.InnerException : ex;
			Engine.Exceptions.Add (ex);
			Debug.LogException (ex);
		}
	}
	if (lines.IsCompleted && touches.Count == 0 && Time.unscaledTime >= until) {
		break;
	}
	if (touches.Count > 0) {
		Input.SetTouches (touches.Dequeue ());
	}
	Engine.Frame ();
	Thread.Sleep (Math.Max (0, (int)(frame * 1000 / 60 - clock.ElapsedMilliseconds)));
}

void Apply (string[] words) {
	string arg = words.Length > 1 ? words [1] : "";
	switch (words.Length > 0 ? words [0] : "") {
	case "":
		break;
	case "click":
		string[] parts = arg.Split (' ');
		int n = parts.Length > 1 ? int.Parse (parts [1]) : 1;
		Button[] buttons = Clickable ().Where (b => b.name == parts [0]).ToArray ();
		WorldButton world = UnityEngine.Object.FindObjectsOfType<WorldButton> ().FirstOrDefault (w => w.name == parts [0]);
		if (buttons.Length >= n) {
			buttons [n - 1].OnPointerClick (new PointerEventData ());
		} else if (world != null) {
			world.gameObject.SendMessage ("OnMouseUpAsButton");
		} else {
			Console.WriteLine ("Nothing clickable named " + arg);
		}
		break;
	case "press":
	case "release":
		string[] held = arg.Split (' ');
		EventTrigger control = UnityEngine.Object.FindObjectsOfType<EventTrigger> ().FirstOrDefault (c => c.name == held [0] && c.isActiveAndEnabled);
		if (control == null) {
			Console.WriteLine ("No control named " + held [0]);
		} else if (words [0] == "release") {
			control.OnPointerUp (new PointerEventData ());
		} else {
			if (held.Length > 1) {
				control.GetComponent<Slider> ().value = float.Parse (held [1], CultureInfo.InvariantCulture);
			}
			control.OnPointerDown (new PointerEventData ());
		}
		break;
	case "tilt":
		float[] tilt = arg.Split (' ').Select (v => float.Parse (v, CultureInfo.InvariantCulture)).ToArray ();
		Input.acceleration = new Vector3 (tilt [0], tilt [1], tilt [2]);
		break;
	case "key":
		Input.PressKey (Enum.Parse<KeyCode> (arg, true));
		break;
	case "swipe":
		float w = UnityEngine.Screen.width, from = arg == "left" ? 0.7f * w : 0.3f * w, to = arg == "left" ? from - 0.4f * w : from + 0.4f * w;
		foreach ((TouchPhase phase, float x) in new[] { (TouchPhase.Began, from), (TouchPhase.Moved, (from + to) / 2), (TouchPhase.Ended, to) }) {
			touches.Enqueue (new[] { new Touch { phase = phase, position = new Vector2 (x, UnityEngine.Screen.height / 2f) } });
		}
		touches.Enqueue (new Touch[0]);
		break;
	case "answer":
		string[] answer = arg.Split (' ', 2);
		string word = answer [0].ToLowerInvariant ();
		if (AVTextInputBox.Open.Count > 0 && (word == "ok" || word == "cancel")) {
			string text = answer.Length > 1 ? answer [1] : AVTextInputBox.Open [^1].defaultText;
			AVTextInputBox.Answer (word == "ok" ? AVTextInputBoxResponse.OK : AVTextInputBoxResponse.CANCEL, text);
		} else if (AVMsgBox.Open.Count > 0) {
			AVMsgBox.Answer (Enum.Parse<AVMsgBoxResponse> (word, true));
		} else {
			Console.WriteLine ("No dialog is open");
		}
		break;
	case "watched":
		PluginInterface.UnityAdsInstance.VideoWatched ();
		break;
	case "pause":
	case "resume":
		Engine.Pause (words [0] == "pause");
		break;
	case "wait":
		until = Time.unscaledTime + float.Parse (arg, CultureInfo.InvariantCulture);
		break;
	case "screen":
		MenuManager menus = MenuManager.Instance;
		foreach (FieldInfo f in typeof(MenuManager).GetFields ().Where (f => menus != null && typeof(Menu).IsAssignableFrom (f.FieldType))) {
			if (f.GetValue (menus) is Menu menu && menu != null && menu.gameObject.activeInHierarchy) {
				Console.WriteLine ("Menu: " + menu.name);
			}
		}
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text> ().Where (t => t.isActiveAndEnabled)) {
			Console.WriteLine ("  " + t.name + ": " + t.text);
		}
		Console.WriteLine ("  Buttons: " + string.Join (" ", Clickable ().Select (b => b.name)));
		foreach (AVMsgBox box in AVMsgBox.Open) {
			Console.WriteLine ("Dialog (" + box.type + "): " + box.title + ": " + box.message);
		}
		foreach (AVTextInputBox box in AVTextInputBox.Open) {
			Console.WriteLine ("Text box: " + box.title + ": " + box.defaultText);
		}
		break;
	default:
		Console.WriteLine ("Unknown line: " + string.Join (" ", words));
		break;
	}
}

IEnumerable<Button> Clickable () {
	return UnityEngine.Object.FindObjectsOfType<Button> ().Where (b => b.IsActive () && b.IsInteractable ());
}
