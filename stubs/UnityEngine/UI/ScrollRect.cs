// Stand-in for the Unity engine: a scroll view that moves its content by position and velocity.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

// The content is anchored at the view's top left: x runs from 0 (left end) down to -(hidden
// width), y from 0 (top) up to the hidden height.
[RequireComponent(typeof(RectTransform))]
public class ScrollRect : UIBehaviour {
	public RectTransform content;
	public bool horizontal = true;
	public bool vertical = true;
	public float decelerationRate = 0.135f;
	public Vector2 velocity;

	RectTransform view => transform as RectTransform;
	float hiddenWidth => Math.Max(0, content.rect.width - view.rect.width);
	float hiddenHeight => Math.Max(0, content.rect.height - view.rect.height);

	// 0 at the left end, 1 at the right end; 0 when the content is not wider than the view.
	public float horizontalNormalizedPosition {
		get => hiddenWidth > 0 ? -content.anchoredPosition.x / hiddenWidth : 0;
		set => content.anchoredPosition = new Vector2(-value * hiddenWidth, content.anchoredPosition.y);
	}

	// 1 at the top, 0 at the bottom.
	public float verticalNormalizedPosition {
		set => content.anchoredPosition = new Vector2(content.anchoredPosition.x, (1 - value) * hiddenHeight);
	}

	// As Unity's: velocity (units per unscaled second) decays by decelerationRate per second, stops
	// below 1, and moves the content within its range.
	protected virtual void LateUpdate() {
		if (content == null) return;
		float dt = Time.unscaledDeltaTime;
		velocity *= Mathf.Pow(decelerationRate, dt);
		if (Math.Abs(velocity.x) < 1) velocity.x = 0;
		if (Math.Abs(velocity.y) < 1) velocity.y = 0;
		Vector2 p = content.anchoredPosition;
		if (horizontal) p.x = Mathf.Clamp(p.x + velocity.x * dt, -hiddenWidth, 0);
		if (vertical) p.y = Mathf.Clamp(p.y + velocity.y * dt, 0, hiddenHeight);
		content.anchoredPosition = p;
	}
}
