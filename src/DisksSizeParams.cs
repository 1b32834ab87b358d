using UnityEngine;

/// <summary>
/// Rim scale of a car's front and rear wheels.
/// </summary>
public class DisksSizeParams : MonoBehaviour
{
    public float frontSize = 0.85f;
    public float rearSize = 0.85f;
}
