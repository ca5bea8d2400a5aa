/// <summary>
/// The physics layers the game's raycasts look at.
/// </summary>
public static class GameLayers {
	/// <summary>
	/// The Default layer, where the tracks' ground lies.
	/// </summary>
	public const int GroundMask = 1 << 0 | 1 << 10;
}
