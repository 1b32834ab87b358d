// The session's part for the mission jobs.
public static class MissionSession
{
	public static void Run()
	{
	}
}
