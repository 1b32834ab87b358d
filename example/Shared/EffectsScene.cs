// What a level scene would hold for the batching and the effects: plain meshes under a root, built in code.
using UnityEngine;

public static class EffectsScene
{
	// A flat n by n grid of unit quads: (n+1)^2 vertices and 2n^2 triangles.
	public static Mesh Grid(int n)
	{
		var vertices = new Vector3[(n + 1) * (n + 1)];
		var normals = new Vector3[vertices.Length];
		for (int i = 0; i < vertices.Length; i++)
		{
			vertices[i] = new Vector3(i % (n + 1), 0, i / (n + 1));
			normals[i] = Vector3.up;
		}
		var triangles = new int[n * n * 6];
		for (int q = 0; q < n * n; q++)
		{
			int v = q / n * (n + 1) + q % n;
			new[] { v, v + n + 1, v + 1, v + 1, v + n + 1, v + n + 2 }.CopyTo(triangles, q * 6);
		}
		return new Mesh { vertices = vertices, normals = normals, triangles = triangles };
	}

	public static GameObject MeshObject(string name, Transform parent, Mesh mesh, Material material, Vector3 position)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = position;
		go.AddComponent<MeshFilter>().sharedMesh = mesh;
		go.AddComponent<MeshRenderer>().sharedMaterial = material;
		return go;
	}
}
