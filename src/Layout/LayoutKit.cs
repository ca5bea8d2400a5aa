using System;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// What the scene layouts build from: named objects with their components, and buttons and held
/// controls wired as the inspector wires them, by persistent listeners that follow a clone.
/// </summary>
public static class LayoutKit {
	public static GameObject Child(Transform parent, string name, params Type[] components){
		GameObject g = new GameObject (name, components);
		g.transform.SetParent (parent, false);
		return g;
	}

	public static Transform Point(Transform parent, string name, Vector3 position, params Type[] components){
		Transform p = Child (parent, name, components).transform;
		p.localPosition = position;
		return p;
	}

	public static T Add<T>(Transform parent, string name) where T : Component {
		return Child (parent, name, typeof(T)).GetComponent<T> ();
	}

	public static Text Text(Transform parent, string name, string text = ""){
		Text t = Add<Text> (parent, name);
		t.text = text;
		return t;
	}

	public static Image Image(Transform parent, string name){
		return Add<Image> (parent, name);
	}

	public static Button Button(Transform parent, string name, UnityAction call){
		Button b = Add<Button> (parent, name);
		UnityEventTools.AddVoidPersistentListener (b.onClick, call);
		return b;
	}

	public static Button Button(Transform parent, string name, UnityAction<bool> call, bool argument){
		Button b = Add<Button> (parent, name);
		UnityEventTools.AddBoolPersistentListener (b.onClick, call, argument);
		return b;
	}

	/// <summary>
	/// A control held down: its EventTrigger calls down on pointer down and up on pointer up.
	/// </summary>
	public static void Hold(GameObject control, UnityAction down, UnityAction up){
		EventTrigger trigger = control.AddComponent<EventTrigger> ();
		foreach ((EventTriggerType id, UnityAction call) in new[] { (EventTriggerType.PointerDown, down), (EventTriggerType.PointerUp, up) }) {
			EventTrigger.Entry entry = new EventTrigger.Entry { eventID = id };
			UnityEventTools.AddVoidPersistentListener (entry.callback, call);
			trigger.triggers.Add (entry);
		}
	}

	public static Slider Slider(Transform parent, string name, float min = 0){
		Slider s = Add<Slider> (parent, name);
		s.minValue = min;
		return s;
	}

	/// <summary>
	/// A holder that stays inactive, for templates the code instantiates: they are never live.
	/// </summary>
	public static Transform Templates(Transform parent){
		GameObject g = Child (parent, "Templates");
		g.SetActive (false);
		return g.transform;
	}
}
