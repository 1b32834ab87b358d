using UnityEngine;

/// <summary>
/// One piece of road; the next piece starts at endPoint, turned as endPoint is.
/// </summary>
public class RoadTile : MonoBehaviour
{
	public Transform endPoint;
}
