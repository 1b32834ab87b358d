// Stand-in for PoolManager: the spawn pools by name.
public static class PoolManager
{
    static readonly SpawnPoolsDict pools = new SpawnPoolsDict();

    public static SpawnPoolsDict Pools
    {
        get { return pools; }
    }
}
