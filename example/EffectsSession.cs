// The session's part for the effects jobs.
public static class EffectsSession
{
	public static void Run()
	{
	}
}
