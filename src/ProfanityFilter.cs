/// <summary>
/// The filter for user names. No word list ships with the game and nothing checks a name against
/// one, so loading it has nothing to do.
/// </summary>
public static class ProfanityFilter {
	public static void LoadFilter () {
	}
}
