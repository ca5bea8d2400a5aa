// Stand-in for the Unity engine: the application, the screen and the platform, with setters for the host.
using System.Collections.Generic;

namespace UnityEngine;

public enum RuntimePlatform {
	OSXEditor = 0,
	WindowsEditor = 7,
	IPhonePlayer = 8,
	Android = 11,
	LinuxEditor = 16
}

public enum ScreenOrientation {
	Portrait = 1,
	PortraitUpsideDown = 2,
	LandscapeLeft = 3,
	LandscapeRight = 4,
	AutoRotation = 5
}

public static class SleepTimeout {
	public const int NeverSleep = -1;
	public const int SystemSetting = -2;
}

public static class Application {
	// Host's: every URL the game opened, oldest first.
	public static readonly List<string> OpenedURLs = new List<string>();

	// False is edit mode: only [ExecuteInEditMode] behaviours get their messages.
	public static bool isPlaying { get; set; }
	public static RuntimePlatform platform { get; set; }
	public static bool isEditor => platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor;
	public static int targetFrameRate { get; set; }
	public static string version => "1.0";

	public static void OpenURL(string url) => OpenedURLs.Add(url);

	static Application() {
		Reset();
	}

	internal static void Reset() {
		OpenedURLs.Clear();
		isPlaying = true;
		platform = RuntimePlatform.Android;
		targetFrameRate = -1;
	}
}

public static class Screen {
	public static int width { get; private set; }
	public static int height { get; private set; }
	public static ScreenOrientation orientation { get; set; }
	public static int sleepTimeout { get; set; }

	public static void SetResolution(int width, int height, bool fullscreen) {
		Screen.width = width;
		Screen.height = height;
	}

	static Screen() {
		Reset();
	}

	internal static void Reset() {
		SetResolution(1920, 1080, true);
		orientation = ScreenOrientation.LandscapeLeft;
		sleepTimeout = SleepTimeout.SystemSetting;
	}
}
