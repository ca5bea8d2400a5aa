/*
 * Shows a player's name over a lane. SetInfo empties the mask's width, sets the upper-case name
 * and starts ShowName on MenuManager. ShowName waits a delay based on the lane, then widens the
 * mask to the canvas width over one second. UpdatePosition is called each frame with a wheel
 * transform. It slides the mask right to follow the wheel, shifts the text back so it stays put,
 * and hides the label once the wheel is 4 units past it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerNameReveal : MonoBehaviour
{
	public Text nameText;
	public RectTransform mask;
	public RectTransform canvas;
	private Vector3 nameStart;
	void Awake()
	{
		nameText.text = string.Empty;
	}

	public void SetInfo(string playerName)
	{
		this.mask.sizeDelta = new Vector2(0,this.mask.sizeDelta.y);
		nameText.text = playerName.ToUpper ();
		MenuManager.Instance.StartCoroutine (ShowName(  ));
	}

	private IEnumerator ShowName()
	{
		this.nameText.rectTransform.anchoredPosition = new Vector2 (0, 0);
		// Z maps to a delay of lane/2. A z of 1 gives lane 1 and a 0.5 s wait; a z of -1 gives no
		// wait.
		float lane = (this.transform.position.z + 1) / 2;
		yield return new WaitForSeconds (lane / 2);
		float time = 0;
		while (time < 1) {
			time += Time.deltaTime;
			if( time > 1 )
			{
				time = 1;
			}
			yield return new WaitForEndOfFrame();
			this.mask.sizeDelta = new Vector2(this.canvas.sizeDelta.x * time,this.mask.sizeDelta.y);
		}
		this.nameStart = this.nameText.transform.position;
		this.nameStart.z = 0;
	}

	public void UpdatePosition(Transform wheel)
	{
		if (this.gameObject.activeSelf) {
			if( wheel.position.x > this.transform.position.x + 4 )
			{
				this.gameObject.SetActive(false);
			}
			if( wheel.position.x > this.mask.transform.position.x )
			{
				this.mask.transform.position = new Vector3(wheel.position.x, this.mask.transform.position.y, this.mask.transform.position.z);
			}
			// Counter-offsets the text against the mask so the text stays in place while the mask
			// edge moves.
			this.nameText.rectTransform.anchoredPosition = -this.mask.anchoredPosition;
        }
	}
}
