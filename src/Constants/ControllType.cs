/*
 * The two control types, ACC and KEYS, as enum values.
 */
namespace Constants
{
	public enum ControllType
	{
		ACC,
		KEYS
	}
}
