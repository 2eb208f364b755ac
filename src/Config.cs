/// <summary>
/// Tuning values.
/// </summary>
public static class Config
{
	/// <summary>
	/// Chance (0..1) that a big-fly, splash or perfect-jump voice line plays.
	/// </summary>
	public static float vFrogSoundPercent = 0.3f;
}
