// Stand-in for PoolManager's SpawnPool: registers under poolName (or its object's name) and spawns prefab instances under itself.
using UnityEngine;

public class SpawnPool : MonoBehaviour
{
    public string poolName = "";

    void Awake()
    {
        if (string.IsNullOrEmpty(poolName))
            poolName = gameObject.name;
        PoolManager.Pools[poolName] = this;
    }

    void OnDestroy()
    {
        SpawnPool registered;
        if (PoolManager.Pools.TryGetValue(poolName, out registered) && registered == this)
            PoolManager.Pools.Remove(poolName);
    }

    public Transform Spawn(Transform prefab)
    {
        Transform instance = Object.Instantiate(prefab) as Transform;
        instance.parent = transform;
        return instance;
    }
}
