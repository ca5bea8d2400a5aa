/*
 * Both buttons just hide the popup's own object.
 */
using UnityEngine;

public class NoAdsPopup : MonoBehaviour {
	public void CloseClicked(){
		this.gameObject.SetActive (false);
	}
	public void PurchaseClicked(){
		this.gameObject.SetActive (false);
	}
}
