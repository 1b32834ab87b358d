// The session's part for the start jobs.
public static class StartSession
{
	public static void Run()
	{
	}
}
