// Stand-in for NGUI's NGUITools: child instantiation and the UI sound volume.
using UnityEngine;

public static class NGUITools
{
    public static float soundVolume { get; set; } = 1f;

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }
}
