// Stand-in for PoolManager's SpawnPoolsDict: spawn pools looked up by pool name.
using System.Collections.Generic;

public class SpawnPoolsDict : Dictionary<string, SpawnPool>
{
}
