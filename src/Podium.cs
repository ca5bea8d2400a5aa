/*
 * Shows up to finishers.Length characters on a podium, dressed from each result's lobby info in
 * list order. Awake hides every slot, and SetInfo then fills slot i from the i-th result.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Podium : MonoBehaviour {

	[Serializable]
	public class Finisher{
		public bool hasHelmet;
		public string name;
		public GameObject character;
		public Animator characterAnim;
		public SkinnedMeshRenderer player;
		public GameObject headAttachPoint;
		public GameObject armourAttachPoint;
		public HelmetAttacher helm;
		public GameObject trophy;
		public void SetToPlayer(LobbyInfo li){
			if (li == null) {
				character.SetActive (false);
				return;
			}
			character.SetActive (true);
			if (trophy!=null){
				trophy.SetActive(true);
			}
			// Outfit, head, helmet and armour all come from ShopData by the lobby info's ids.
			this.player.material = ShopData.Instance.GetOutfit (li.outfit).characterMaterial;
			GameObject head = GameObject.Instantiate<GameObject>(ShopData.Instance.GetHead(li.head).headPrefab);
			// Parented with zeroed local position, rotation and unit scale, so the head sits
			// exactly on the attach point.
			head.transform.parent = this.headAttachPoint.transform;
			head.transform.localPosition = Vector3.zero;
			head.transform.localRotation = Quaternion.identity;
			head.transform.localScale = Vector3.one;
			if (this.hasHelmet) {
				HelmetAttacher helm = head.GetComponentInChildren<HelmetAttacher>();
				if (helm != null) {
					helm.SpawnHelmet( ShopData.Instance.GetHelmet(li.helmet));
				}
			}

			// Placed beside the animated character with its animator controller and local pose, so
			// the armour plays the same animation; it is then moved, with all children, to layer
			// 9.
			GameObject armour = GameObject.Instantiate<GameObject>(ShopData.Instance.GetArmour(li.armour).shopPrefab);
			armour.GetComponentInChildren<Animator>().runtimeAnimatorController = characterAnim.runtimeAnimatorController;
			armour.transform.parent = characterAnim.transform.parent;
			armour.transform.localScale = Vector3.one;
			armour.transform.localPosition = characterAnim.transform.localPosition;
			armour.transform.localRotation = characterAnim.transform.localRotation;
			MoveToLayer (armour.transform, 9);
		}
		private void MoveToLayer(Transform root, int layer) {
				root.gameObject.layer = layer;
				foreach(Transform child in root) {
					MoveToLayer (child, layer);
				}
			}
		public void SetHidden(){
			character.SetActive (false);
			if (trophy!=null){
				trophy.SetActive(false);
			}
		}
	}
	public Finisher[] finishers;
	internal void SetInfo(List<PlayerResult> list) {
		// Stops at the shorter of the two lengths: 2 results and 4 finishers fill slots 0 and 1
		// and leave 2 and 3 hidden. A result with no lastBikeSync leaves its slot as Awake left
		// it.
		for (int i=0; i<list.Count && i < finishers.Length; i++){
			if (list[i].lastBikeSync!=null){
					finishers[i].SetToPlayer(list[i].lastBikeSync.lobbyInfo);
				}
		}
	}
	void Awake(){
		for (int i=0; i<finishers.Length; i++){
			finishers[i].SetHidden();
		}
	}
}
