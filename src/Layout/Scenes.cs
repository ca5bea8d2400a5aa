using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's scenes, built in code where the engine would load its scene files. The start
/// registers them and loads "Interface"; MenuManager loads "GameScene" beside it. "Loader" holds
/// only LoadGame, which goes to "Interface" on Escape.
/// </summary>
public static class Scenes {
	public static void Register () {
		SceneManager.RegisterScene ("Interface", InterfaceScene.Build);
		SceneManager.RegisterScene ("GameScene", GameSceneLayout.Build);
		SceneManager.RegisterScene ("Loader", () => new GameObject ("LoadGame").AddComponent<LoadGame> ());
	}
}
