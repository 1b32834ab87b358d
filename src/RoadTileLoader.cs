using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays road tiles end to end ahead of the player from its tile prefabs and drops the ones left
/// behind.
/// </summary>
public class RoadTileLoader : MonoBehaviour
{
	public static RoadTileLoader instance;

	public RoadTile[] tilePrefabs;
	public int tilesAhead = 3;
	public RoadTile nextTile;

	List<RoadTile> tiles = new List<RoadTile>();

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		// Before the player's car is there, the road is laid from the loader's own place.
		Vector3 playerPosition = LocalPlayer.instance.motor != null ? LocalPlayer.instance.motor.transform.position : transform.position;

		// One passed tile is kept under the car; older ones go.
		while (tiles.Count > 1 && !IsAhead(tiles[1].endPoint, playerPosition))
		{
			Destroy(tiles[0].gameObject);
			tiles.RemoveAt(0);
		}

		int ahead = 0;
		nextTile = null;
		foreach (RoadTile tile in tiles)
		{
			if (IsAhead(tile.endPoint, playerPosition))
			{
				if (nextTile == null)
					nextTile = tile;
				ahead++;
			}
		}
		for (; ahead < tilesAhead; ahead++)
		{
			RoadTile tile = Lay();
			if (nextTile == null)
				nextTile = tile;
		}
	}

	RoadTile Lay()
	{
		Transform from = tiles.Count > 0 ? tiles[tiles.Count - 1].endPoint : transform;
		RoadTile prefab = tilePrefabs[Random.Range(0, tilePrefabs.Length)];
		GameObject go = Instantiate(prefab.gameObject, from.position, from.rotation) as GameObject;
		RoadTile tile = go.GetComponent<RoadTile>();
		tiles.Add(tile);
		return tile;
	}

	static bool IsAhead(Transform point, Vector3 position)
	{
		return Vector3.Dot(point.position - position, point.forward) > 0f;
	}
}
