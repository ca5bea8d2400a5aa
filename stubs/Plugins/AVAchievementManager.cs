// Stand-in for the maker's plug-in layer: achievements keep the progress added to each.
using System.Collections.Generic;

public static class AVAchievementID {
	public enum AchievementType {
		CompleteLevel1,
		CompletePack1,
		CompletePack2,
		CompletePack3,
		ClaimAllMedalsForLevel,
		ClaimAllMedalsForPack1,
		ClaimAllMedalsForPack2,
		ClaimAllMedalsForPack3,
		PlayMultiplayer,
		WinMultiPlayerRace
	}
}

public class AVAchievementManager {
	internal static AVAchievementManager m_Instance;

	public static AVAchievementManager Instance => m_Instance ??= new AVAchievementManager();

	public readonly Dictionary<AVAchievementID.AchievementType, float> progress = new Dictionary<AVAchievementID.AchievementType, float>();

	public void AddProgressToAchievements(AVAchievementID.AchievementType type, float amount) {
		this.progress.TryGetValue(type, out float sum);
		this.progress[type] = sum + amount;
		PluginInterface.Ask("Achievement progress: " + type + " +" + amount);
	}
}
