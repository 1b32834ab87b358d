// The session's part for the menu jobs.
public static class MenuSession
{
	public static void Run()
	{
	}
}
