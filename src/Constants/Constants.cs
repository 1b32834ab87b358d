/*
 * Shared constants: a platform key string and combinable mission-type flags.
 */
namespace Constants
{
	public static class IPhone
	{
		public const string VUNGLE_KEY = "YOUR_VUNGLE_APP_ID";
	}
	
	[System.Flags]
	public enum MissionType
	{
		/// <summary>
		/// Zero means no flag bits set, so no time or distance goal.
		/// </summary>
		FreeRide = 0x0,
		Time = (1 << 1),
		Distance = (1 << 2),
		/// <summary>
		/// TimeTrial sets both bits: 2 | 4 gives 6.
		/// </summary>
		TimeTrial = Time | Distance
	}
}
