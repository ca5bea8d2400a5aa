using UnityEngine;

/// <summary>
/// The board of level packs, one postcard per pack of GameLevelData.packs. It follows the shown
/// card through the postcards' static events, so Back can return it to the board.
/// </summary>
public class SinglePlayerScreen : Menu {

	public PostCard[] postcards;
	private PostCard shownCard;

	public override void MyStart(){
		PostCard.cardShown += (card) => {
			this.shownCard = card;
		};
		PostCard.cardRemoved += () => {
			this.shownCard = null;
		};
		foreach (PostCard card in this.postcards) {
			HideScroll (card);
		}
	}

	/// <summary>
	/// An unlocked card's level scroll rests hidden, as its fade-out leaves it; switching the screen
	/// off cuts that fade short. A locked card keeps its scroll up for Unlock to set up.
	/// </summary>
	private static void HideScroll(PostCard card){
		if (card.unlockedPostcard.gameObject.activeSelf) {
			card.unlockedPostcard.scrollgroup.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// After Continue on the end board: the pack of the level just played comes back shown.
	/// </summary>
	public void ShowCurrentPack(){
		this.postcards [GameValues.levelDetails.GetPack ()].SnapToShown ();
	}

	/// <summary>
	/// On entering by button or swipe every card takes input again, also those a shown card
	/// turned off.
	/// </summary>
	public void EnablePostcards(){
		foreach (PostCard card in this.postcards) {
			card.EnableInput ();
		}
	}

	public override void BackPressed(){
		if (this.shownCard != null) {
			this.shownCard.BackClick ();
		} else {
			MenuManager.Instance.ShowTitleScreen ();
		}
	}

	/// <summary>
	/// A card still shown on leaving goes back to the board at once, its level scroll hidden.
	/// </summary>
	public override void MyDisable(){
		if (this.shownCard != null) {
			this.shownCard.ResetPosition ();
			this.shownCard.unlockedPostcard.SetCardInactiveNow ();
			HideScroll (this.shownCard);
			this.shownCard = null;
		}
	}
}
