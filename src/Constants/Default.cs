/*
 * Static defaults: control type ACC and record-replay switched on.
 */
namespace Constants
{
	public static class Default
	{
		public static ControllType controllType = ControllType.ACC;
		public static bool RECORDREPLAY = true;
	}
}
