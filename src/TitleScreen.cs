using UnityEngine;

/// <summary>
/// The main menu. Its buttons call MenuManager directly; the no-ads button is hidden by
/// MenuManager when purchases are set up and again when no-ads is bought.
/// </summary>
public class TitleScreen : Menu {
	public GameObject noAds;
}
