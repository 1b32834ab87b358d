using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Merges the meshes under a root that share a material into combined meshes, the counterpart of
/// DynamicBatchingItem.
/// </summary>
[System.Serializable]
public class StaticBatchingItem {
    // A mesh holds at most 65000 vertices, so a larger group is merged into several meshes.
    const int MaxVertices = 65000;

    /// <summary>
    /// Meshes with fewer vertices are left as they are.
    /// </summary>
    public int minVertexCount;

    /// <summary>
    /// Merges per square cell of gridSize units on the ground (x, z), so far-apart parts stay apart.
    /// </summary>
    public bool withGrid;
    public float gridSize = 100f;

    /// <summary>
    /// Merges the active single-material meshes under objectsRoot that have at least minVertexCount
    /// vertices and no StaticBatchingIgnore, one combined mesh per material (and per cell with
    /// withGrid) under storageObjectsRoot, and switches the merged renderers off.
    /// </summary>
    public void Batch(GameObject objectsRoot, Transform storageObjectsRoot) {
        var groups = new Dictionary<(Material, int, int), List<MeshFilter>>();
        var order = new List<(Material, int, int)>();
        foreach (MeshFilter mf in objectsRoot.GetComponentsInChildren<MeshFilter>(false)) {
            Mesh mesh = mf.sharedMesh;
            MeshRenderer rendr = mf.GetComponent<MeshRenderer>();
            if (mesh == null || rendr == null || !rendr.enabled || mesh.vertexCount < minVertexCount)
                continue;
            if (rendr.sharedMaterials.Length != 1 || mf.GetComponent<StaticBatchingIgnore>() != null)
                continue;
            Vector3 position = mf.transform.position;
            var key = (rendr.sharedMaterial,
                withGrid ? (int)System.Math.Floor(position.x / gridSize) : 0,
                withGrid ? (int)System.Math.Floor(position.z / gridSize) : 0);
            List<MeshFilter> group;
            if (!groups.TryGetValue(key, out group)) {
                group = new List<MeshFilter>();
                groups[key] = group;
                order.Add(key);
            }
            group.Add(mf);
        }

        foreach (var key in order) {
            List<MeshFilter> group = groups[key];
            int start = 0;
            while (start < group.Count) {
                int end = start;
                int vertexCount = 0;
                while (end < group.Count && (end == start || vertexCount + group[end].sharedMesh.vertexCount <= MaxVertices)) {
                    vertexCount += group[end].sharedMesh.vertexCount;
                    end++;
                }
                Combine(group.GetRange(start, end - start), key.Item1, storageObjectsRoot);
                start = end;
            }
        }
    }

    /// <summary>
    /// Builds one mesh from the parts, in storage space, and switches the parts' renderers off.
    /// Normals and uv are kept only when every part has them.
    /// </summary>
    private void Combine(List<MeshFilter> parts, Material material, Transform storage) {
        var vertices = new List<Vector3>();
        var normals = new List<Vector3>();
        var uv = new List<Vector2>();
        var triangles = new List<int>();
        bool withNormals = true;
        bool withUv = true;
        foreach (MeshFilter mf in parts) {
            Mesh mesh = mf.sharedMesh;
            Vector3[] partVertices = mesh.vertices;
            Vector3[] partNormals = mesh.normals;
            Vector2[] partUv = mesh.uv;
            withNormals &= partNormals.Length == partVertices.Length;
            withUv &= partUv.Length == partVertices.Length;
            int offset = vertices.Count;
            for (int i = 0; i < partVertices.Length; i++) {
                vertices.Add(storage.InverseTransformPoint(mf.transform.TransformPoint(partVertices[i])));
                if (withNormals)
                    normals.Add(storage.InverseTransformDirection(mf.transform.TransformDirection(partNormals[i])));
                if (withUv)
                    uv.Add(partUv[i]);
            }
            foreach (int index in mesh.triangles)
                triangles.Add(index + offset);
            mf.GetComponent<MeshRenderer>().enabled = false;
        }

        Mesh combined = new Mesh();
        combined.vertices = vertices.ToArray();
        if (withNormals)
            combined.normals = normals.ToArray();
        if (withUv)
            combined.uv = uv.ToArray();
        combined.triangles = triangles.ToArray();
        combined.RecalculateBounds();

        GameObject go = new GameObject("StaticBatching " + material.name);
        go.transform.parent = storage;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.isStatic = true;
        go.AddComponent<MeshFilter>().sharedMesh = combined;
        go.AddComponent<MeshRenderer>().sharedMaterial = material;
    }
}
