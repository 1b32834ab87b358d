// The session's part for the race jobs.
public static class RaceSession
{
	public static void Run()
	{
	}
}
