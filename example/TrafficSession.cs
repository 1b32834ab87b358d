// The session's part for the traffic jobs.
public static class TrafficSession
{
	public static void Run()
	{
	}
}
