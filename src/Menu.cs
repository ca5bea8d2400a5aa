/*
 * Base class for the screens MenuManager switches between. MenuManager calls the virtual hooks:
 * MyStart once at startup, MyEnable and MyDisable around a switch, MyUpdate each frame while the
 * menu is current and no fade runs, and BackPressed on Escape. It also reads CameraSettings for
 * the camera pose, swipe neighbours, banner and analytics name.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class Menu : MonoBehaviour {

	[Serializable]
	public class CameraSettings{
		public Vector3 cameraPosition;
		public bool hasIPadPosition;
		public Vector3 iPadCameraPosition;
		public Vector3 cameraRotation;
		public AnimationCurve curve;

		[HeaderAttribute("Swipe Menus")]
		public bool canSwipe = false;
		public Menu leftMenu;
		public Menu rightMenu;

		[HeaderAttribute("Show Components")]
		public bool showBackBtn = false;
		public bool showShopBtn = false;
		public bool showCoins=false;
		public bool showMedals=false;

		[HeaderAttribute("Adverts")]
		public bool showAdMobBanner = false;
		public Transform transitionMidPoint;
		public bool cameraEnabled = true;

		[HeaderAttribute("Analytics")]
		public string screenName = string.Empty;
	}
	public CameraSettings cameraSettings;
	// Use this for initialization
	public virtual void MyStart () {

	}

	public virtual void MyEnable(){
		
	}

	public virtual void MyDisable(){
		
	}
    
	public virtual void MyUpdate () {
	
	}

	public virtual void BackPressed(){
		
	}

	/// <summary>
	/// MenuManager calls this on the outgoing menu right after MyDisable.
	/// </summary>
	public virtual void RemoveFromScreen(){
		this.gameObject.SetActive (false);
	}
}
