// The session's part for the online jobs.
public static class OnlineSession
{
	public static void StartServer()
	{
	}

	public static void Run()
	{
	}

	public static void StopServer()
	{
	}
}
