using System.Runtime.CompilerServices;

// The game's state is static, as the engine's is: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
	// No test calls the address written in the game: the client talks to 127.0.0.1, where nothing
	// listens, until a test starts the stand-in server and points the client at it.
	[ModuleInitializer]
	internal static void PointTheClientAtThisMachine()
	{
		HTTPClient.ServerUrl = "http://127.0.0.1:9";
	}
}
