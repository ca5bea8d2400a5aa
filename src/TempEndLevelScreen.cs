/// <summary>
/// Shown to a player who finished a multiplayer level while the others still ride. The level and
/// its board run on here; once the level is over the end screen follows.
/// </summary>
public class TempEndLevelScreen : Menu {
	public override void MyUpdate(){
		NetworkManager.Instance.MyUpdate ();
		MenuManager.Instance.gameController.MyUpdate ();
		if (LevelInfo.Instance != null && LevelInfo.Instance.gameState != LevelInfo.GameState.INGAME) {
			MenuManager.Instance.ShowEndLevelScreen ();
		}
	}
}
