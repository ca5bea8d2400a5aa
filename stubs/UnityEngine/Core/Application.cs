// Stand-in for the Unity engine: the application, the screen and the platform, with setters for the host.
using System.Collections.Generic;

namespace UnityEngine;

public enum RuntimePlatform {
	IPhonePlayer = 8,
	Android = 11
}

public enum ScreenOrientation {
	LandscapeLeft = 3,
	LandscapeRight = 4
}

public static class SleepTimeout {
	public const int NeverSleep = -1;
}

public static class Application {
	// Host's: every URL the game opened, oldest first.
	public static readonly List<string> OpenedURLs = new List<string>();

	// False is edit mode: only [ExecuteInEditMode] behaviours get their messages.
	public static bool isPlaying { get; set; }
	public static RuntimePlatform platform { get; set; }
	public static int targetFrameRate { get; set; }

	public static void OpenURL(string url) => OpenedURLs.Add(url);

	static Application() {
		Reset();
	}

	internal static void Reset() {
		OpenedURLs.Clear();
		isPlaying = true;
		platform = RuntimePlatform.Android;
	}
}

public static class Screen {
	public static int width { get; } = 1920;
	public static int height { get; } = 1080;
	public static ScreenOrientation orientation { get; } = ScreenOrientation.LandscapeLeft;
	public static int sleepTimeout { get; set; }
}
