using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The player's saved progress, kept in PlayerPrefs. Flags are stored as 0 or 1.
/// </summary>
public static class SaveData {

	public static int Money {
		get { return PlayerPrefs.GetInt ("Money", 0); }
		set { PlayerPrefs.SetInt ("Money", value); }
	}

	public static int Medals {
		get { return PlayerPrefs.GetInt ("Medals", 0); }
		set { PlayerPrefs.SetInt ("Medals", value); }
	}

	/// <summary>
	/// When the last daily challenge was finished. A new save gives DateTime.MinValue, so the
	/// challenge is open.
	/// </summary>
	public static DateTime LastDaily {
		get {
			string s = PlayerPrefs.GetString ("LastDaily", string.Empty);
			return s.Length == 0 ? DateTime.MinValue : DateTime.Parse (s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
		}
		set { PlayerPrefs.SetString ("LastDaily", value.ToString ("o", CultureInfo.InvariantCulture)); }
	}

	public static float BestDaily {
		get { return PlayerPrefs.GetFloat ("BestDaily", 0); }
		set { PlayerPrefs.SetFloat ("BestDaily", value); }
	}

	public static int MultiFinishes {
		get { return PlayerPrefs.GetInt ("MultiFinishes", 0); }
		set { PlayerPrefs.SetInt ("MultiFinishes", value); }
	}

	public static string UserName {
		get { return PlayerPrefs.GetString ("UserName", string.Empty); }
		set { PlayerPrefs.SetString ("UserName", value); }
	}

	public static bool SetUserName { get { return GetFlag ("SetUserName"); } set { SetFlag ("SetUserName", value); } }
	public static bool FinishedTutorial { get { return GetFlag ("FinishedTutorial"); } set { SetFlag ("FinishedTutorial", value); } }
	public static bool RetryTutorial { get { return GetFlag ("RetryTutorial"); } set { SetFlag ("RetryTutorial", value); } }
	public static bool TitleTutorial { get { return GetFlag ("TitleTutorial"); } set { SetFlag ("TitleTutorial", value); } }
	public static bool ThrottleTutorial { get { return GetFlag ("ThrottleTutorial"); } set { SetFlag ("ThrottleTutorial", value); } }
	public static bool RotateTutorial { get { return GetFlag ("RotateTutorial"); } set { SetFlag ("RotateTutorial", value); } }
	public static bool CheckpointTutorial { get { return GetFlag ("CheckpointTutorial"); } set { SetFlag ("CheckpointTutorial", value); } }
	public static bool AvoidTutorial { get { return GetFlag ("AvoidTutorial"); } set { SetFlag ("AvoidTutorial", value); } }
	public static bool NoAds { get { return GetFlag ("NoAds"); } set { SetFlag ("NoAds", value); } }
	public static bool Rated { get { return GetFlag ("Rated"); } set { SetFlag ("Rated", value); } }
	public static bool UnlockedMulti { get { return GetFlag ("UnlockedMulti"); } set { SetFlag ("UnlockedMulti", value); } }

	/// <summary>
	/// The first pack needs no medals and is open from the start.
	/// </summary>
	public static bool UnlockedPack (int pack) {
		return pack == 0 || GetFlag ("UnlockedPack" + pack);
	}

	public static void UnlockPack (int pack) {
		SetFlag ("UnlockedPack" + pack, true);
	}

	private static bool GetFlag (string key) {
		return PlayerPrefs.GetInt (key, 0) == 1;
	}

	private static void SetFlag (string key, bool value) {
		PlayerPrefs.SetInt (key, value ? 1 : 0);
	}
}
