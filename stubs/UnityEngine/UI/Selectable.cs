// Stand-in for the Unity engine: UI controls (buttons, sliders) as plain state.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

public class Selectable : UIBehaviour {
	public bool interactable = true;

	// Also false when an enabled CanvasGroup on this object or a parent is not interactable.
	public virtual bool IsInteractable() {
		if (!interactable) return false;
		for (Transform t = transform; t != null; t = t.parent)
			foreach (CanvasGroup g in t.gameObject.GetComponents<CanvasGroup>())
				if (g.enabled && !g.interactable) return false;
		return true;
	}
}

public class Button : Selectable {
	[Serializable]
	public class ButtonClickedEvent : UnityEvent { }

	public ButtonClickedEvent onClick = new ButtonClickedEvent();

	// A tap: it reaches onClick only while the button is active and interactable.
	public virtual void OnPointerClick(PointerEventData eventData) {
		if (IsActive() && IsInteractable()) onClick.Invoke();
	}
}

public class Slider : Selectable {
	[Serializable]
	public class SliderEvent : UnityEvent<float> { }

	public SliderEvent onValueChanged = new SliderEvent();

	[SerializeField] float m_MinValue = 0, m_MaxValue = 1, m_Value;

	public float minValue { set { m_MinValue = value; Set(m_Value); } }

	// Kept between minValue and maxValue; a change raises onValueChanged.
	public float value { get => m_Value; set => Set(value); }

	public float normalizedValue {
		get => m_MinValue == m_MaxValue ? 0 : Mathf.InverseLerp(m_MinValue, m_MaxValue, m_Value);
		set => this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value);
	}

	void Set(float input) {
		float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
		if (v == m_Value) return;
		m_Value = v;
		onValueChanged.Invoke(v);
	}
}
