// The session's part for the shop jobs.
public static class ShopSession
{
	public static void Run()
	{
	}
}
