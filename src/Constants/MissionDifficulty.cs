/*
 * The three mission difficulties: Easy, Medium and Hard.
 */
namespace Constants
{
	public enum MissionDifficulty
	{
		Easy,
		Medium,
		Hard
	}
}
