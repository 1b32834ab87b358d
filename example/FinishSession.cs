// The session's part for the finish jobs.
public static class FinishSession
{
	public static void Run()
	{
	}
}
