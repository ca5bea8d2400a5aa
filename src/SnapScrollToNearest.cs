/*
 * Snaps a horizontal ScrollRect to one of `elements` evenly spaced normalized stops at 0, 1/(n-1),
 * …, 1. Each LateUpdate picks the nearest stop, or the pending ScrollTo target if one is set, and
 * eases the scroll velocity toward it unless a drag is in progress. ReachedTarget fires when a
 * pending target becomes the nearest stop, or when a new drag cancels it.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class SnapScrollToNearest : MonoBehaviour
{
	public System.Action ReachedTarget;
	private ScrollRect scroll;
	private bool dragging = false;
	public int elements = 4;
	/// <summary>
	/// -1 means no pending target; otherwise it is a stop index set by ScrollTo.
	/// </summary>
	private int target = -1;

	private void Awake()
	{
		scroll = GetComponent<ScrollRect>();
	}


	
	public void ValueChanged(float value)
	{
	}

	public void DragEnded()
	{
		dragging = false;
	}

	public void DragBegan()
	{
		Debug.Log("DragBegan");

		if (target != -1)
		{
			target = -1;
			if (ReachedTarget != null) { ReachedTarget(); }
		}
		dragging = true;
	}

	public void InstantMoveTo(int i)
	{
		if (i == 0)
		{
			scroll.horizontalNormalizedPosition = 0f;
		}
		else if (i == elements)
		{
			// Example: with 4 elements, i = 2 gives 2/3 ≈ 0.667, and i = 3 gives 1 through the
			// formula as well.
			scroll.horizontalNormalizedPosition = 1f;
		}
		else
		{
			scroll.horizontalNormalizedPosition = ((float)i) / ((float)(elements-1));
		}
	}

	public int GetCurrentElement()
	{
		float current = scroll.horizontalNormalizedPosition;
		float[] positions = new float[elements];
		positions[0] = 0;
		positions[positions.Length - 1] = 1;
		for (int i = 1; i < elements-1; ++i)
		{
			positions[i] = ((float)i) / ((float)(elements-1));
		}
		int nearest = 0;
		// Starting from the distance to stop 0 with a strict < means ties keep the lower index.
		float bestDistance = current;
		for (int i = 0; i < positions.Length; ++i)
		{
			float dif = Mathf.Abs(current - positions[i]);
			if (dif < bestDistance)
			{
				nearest = i;
				bestDistance = dif;
			}
		}

		return nearest;
	}

	public void ScrollTo(int i)
	{
		target = i;
		if (scroll.horizontalNormalizedPosition <= 0.0001f)
		{
			scroll.horizontalNormalizedPosition += 0.0001f;
		} else if(scroll.horizontalNormalizedPosition >= 0.9999f)
		{
			scroll.horizontalNormalizedPosition -= 0.0001f;
		}
	}

	private void LateUpdate()
	{
		float current = scroll.horizontalNormalizedPosition;
		float[] positions = new float[elements];
		positions[0] = 0;
		positions[positions.Length-1] = 1;
		for (int i = 1; i < elements-1; ++i)
		{
			positions[i] = ((float)i)/((float)(elements-1));
		}
		int target = 0;
		float bestDistance = current;
		for (int i = 0; i < positions.Length; ++i)
		{
			float dif = Mathf.Abs(current - positions[i]);
			if (dif < bestDistance)
			{
				target = i;
				bestDistance = dif;
			}
		}

		if(this.target != -1)
		{
			if (this.target == target)
			{
				this.target = -1;
				if (ReachedTarget != null) { ReachedTarget(); }
			}
			else
			{
				// The local target shadows the field; a pending target overrides the nearest stop
				// until it is reached.
				target = this.target;
			}
		}

		if (!dragging)
		{
			float dif = current - positions[target];
			// Example: 0.1 away aims for a velocity of 1000, and the Lerp factor of deltaTime × 2
			// smooths the change instead of jumping.
			scroll.velocity = Vector2.Lerp(scroll.velocity, new Vector2(dif*10000, 0f), Time.deltaTime * 2);
		}
	}
}
