using UnityEngine;

public static class MiscExtensions
{
    // A random index into weights, each index drawn in proportion to its weight.
    public static int GetRandom(this int[] weights)
    {
        int total = 0;
        foreach (int weight in weights)
            total += weight;

        int roll = Random.Range(0, total);
        for (int i = 0; i < weights.Length; i++)
        {
            roll -= weights[i];
            if (roll < 0)
                return i;
        }
        return weights.Length - 1;
    }

    // The gap between the two boxes along each axis; negative where they overlap on that axis.
    public static Vector3 Intersects_values(this Bounds a, Bounds b)
    {
        Vector3 distance = a.center - b.center;
        Vector3 extents = a.extents + b.extents;
        return new Vector3(
            Mathf.Abs(distance.x) - extents.x,
            Mathf.Abs(distance.y) - extents.y,
            Mathf.Abs(distance.z) - extents.z);
    }

    // "+30%" for 1.3.
    public static string PlusPercent(this float value)
    {
        return "+" + Mathf.RoundToInt((value - 1f) * 100f) + "%";
    }

    public static void RemoveChildren(this Transform t)
    {
        for (int i = t.childCount - 1; i >= 0; i--)
            Object.Destroy(t.GetChild(i).gameObject);
    }

    public static void SetParent(this GameObject child, GameObject parent)
    {
        Transform t = child.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        child.layer = parent.layer;
    }
}
