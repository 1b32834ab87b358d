// Stand-in for Bolt networking: no network session, so this is neither client nor server.
public static class BoltNetwork
{
    public static bool isClient
    {
        get { return false; }
    }

    public static bool isServer
    {
        get { return false; }
    }
}
