/*
 * Keeps the game controller updating each frame while this menu shows.
 */
using UnityEngine;

public class EndDailyScreen : Menu
{
	public override void MyUpdate()
	{
		MenuManager.Instance.gameController.MyUpdate();
	}
}
