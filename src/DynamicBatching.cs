/*
 * Splits meshes under a root object into child objects whose meshes stay within a vertex limit, at
 * runtime and without saving assets. The static Batch builds a DynamicBatchingItem with a 180
 * vertex limit and calls its Batch. That method picks each MeshFilter whose mesh is over the limit
 * or whose object is not at unit local scale, and hands the mesh to Split. Split cuts the triangle
 * list into consecutive segments, builds one new child GameObject with its own Mesh per segment,
 * copies only the vertex attributes the source has, and bakes the old scale into positions. The
 * original filter and renderer are then destroyed, so the new children alone draw the mesh.
 */
using System.Collections.Generic;
using UnityEngine;

public static class DynamicBatching {
    /// <summary>
    /// Runtime static batch, does not save to asset database
    /// </summary>
    public static void Batch(GameObject root, bool markAsStaticAfterBatch = false) {
        var item = new DynamicBatchingItem() {root = root,};
        item.maxVertices = 180;
        // The list of created segment objects that the item's Batch returns is discarded here.
        item.Batch(markAsStaticAfterBatch);
    }

    public static void BatchAndSave(GameObject root) {
    }
}

/// <summary>
/// As script data is instanced within the playmode and then destroyed when
/// the game ends, using a serializable class ensures that the script's batch
/// settings persist
/// </summary>
[System.Serializable]
public class DynamicBatchingItem {
    /// <summary>
    /// Container for objects to be batched, usually same container has prefab
    /// </summary>
    public GameObject root;

    /// <summary>
    /// Meshes with more vertices than this are split, and the same value caps the vertex count of
    /// each piece Split makes.
    /// </summary>
    public int maxVertices = 180;

    /// <summary>
    /// Does the actual batch.
    /// </summary>
    public List<GameObject> Batch(bool markAsStaticAfterBatch = false)
    {
        // Returns null without a root; otherwise it returns a list, possibly empty, of the segment
        // objects made for every split mesh.
        if (root == null)
        {
            return null;
        }
        // The array is taken once, before any splitting, so the segment children that Split adds
        // under each object are not visited again in this loop; passing true includes inactive
        // objects.
        MeshFilter[] children = root.GetComponentsInChildren<MeshFilter>(true);
        List<GameObject> objectsToStaticBatched = new List<GameObject>();

        foreach (MeshFilter mf in children)
        {
            Mesh originalMesh = mf.sharedMesh;
            if (originalMesh == null)
                continue;
            MeshRenderer rendr = mf.GetComponent<MeshRenderer>();
            // A mesh is split when it is over the vertex limit or when its object has non-unit
            // local scale, because Split bakes that scale into the vertices.
            if (originalMesh.vertexCount > maxVertices || mf.transform.localScale != Vector3.one)
            {
                // Only single-material renderers are handled, since every segment gets one
                // material; other objects are left as they are.
                if (rendr.sharedMaterials.Length == 1)
                {
                    objectsToStaticBatched.AddRange(Split(mf.gameObject, originalMesh, rendr.sharedMaterial, markAsStaticAfterBatch));

                    // These are removed after Split has read the shared mesh and material, whether
                    // or not any segment was made.
                    Object.DestroyImmediate(mf);
                    Object.DestroyImmediate(rendr);
                }
            }
        }

        return objectsToStaticBatched;
    }

    //Needed Because we can't assume all meshes have the same vertex attributes or that the attributes we assume to be available are actually present in every mesh,
    //which is what has caused this function to be in such a sorry state. It's also faster to copy this info over rather than checking if its set every loop
    private enum AttributeMask {
        /// <summary>
        /// Each attribute has its own bit, so Split can record in a single int which arrays the
        /// source mesh has.
        /// </summary>
        Positions = 1 << 0,
        Colors = 1 << 1,
        UVs = 1 << 2,
        UV2s = 1 << 3,
        Normals = 1 << 4,
        Tangents = 1 << 5,
        BoneWeights = 1 << 6,
        Bindposes = 1 << 7,
    }

    /// <summary>
    /// Walks the triangle index list in order, three indices at a time, so each triangle goes whole
    /// into exactly one segment.
    /// </summary>
    private List<GameObject> Split(GameObject root, Mesh mesh, Material material, bool markAsStaticAfterBatch)
    {
        int attributes = 0;
        // An attribute counts as present when its array is non-empty; absent ones are neither
        // copied nor assigned, so they stay unset on the new meshes.
        attributes |= (mesh.vertices.Length > 0) ? ((int)AttributeMask.Positions) : 0;
        attributes |= (mesh.colors32.Length > 0) ? ((int)AttributeMask.Colors) : 0;
        attributes |= (mesh.uv.Length > 0) ? ((int)AttributeMask.UVs) : 0;
        attributes |= (mesh.uv2.Length > 0) ? ((int)AttributeMask.UV2s) : 0;
        attributes |= (mesh.normals.Length > 0) ? ((int)AttributeMask.Normals) : 0;
        attributes |= (mesh.tangents.Length > 0) ? ((int)AttributeMask.Tangents) : 0;
        attributes |= (mesh.boneWeights.Length > 0) ? ((int)AttributeMask.BoneWeights) : 0;
        attributes |= (mesh.bindposes.Length > 0) ? ((int)AttributeMask.Bindposes) : 0;

        // With no triangles both loops are skipped and an empty list is returned.
        bool finishedSegmentation = mesh.triangles.Length == 0;
        int offsetIndex = 0;
        Vector3 oldScale = root.transform.localScale;
        // Scale is reset before the children are created and multiplied into the positions, and
        // into the children already there, instead, so the result looks the same.
        root.transform.localScale = Vector3.one;
        foreach (Transform child in root.transform)
        {
            child.localPosition = Vector3.Scale(child.localPosition, oldScale);
            child.localScale = Vector3.Scale(child.localScale, oldScale);
        }
        List<GameObject> toReturn = new List<GameObject>();
        int segmentNum = 0;

        // The outer loop makes one child per segment; the inner loop fills that segment until the
        // vertex budget is nearly used or the triangles run out.
        while (!finishedSegmentation)
        {
            GameObject go = new GameObject("DynamicBatching" + segmentNum);
            go.transform.parent = root.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            if (markAsStaticAfterBatch)
                go.isStatic = true;
            MeshFilter filter = go.AddComponent<MeshFilter>();
            MeshRenderer renderer = go.AddComponent<MeshRenderer>();
            Mesh m = new Mesh();
            // lookup maps a source vertex index to its index within this segment, so a vertex
            // shared by triangles of the same segment is stored once, while a vertex used in two
            // segments is copied into both. For triangles 0,1,2 and 2,1,3 it maps 0 to 0, 1 to 1,
            // 2 to 2 and 3 to 3, and tris becomes 0,1,2,2,1,3.
            Dictionary<int, int> lookup = new Dictionary<int, int>();
            List<int> tris = new List<int>();
            int vertCount = 0;
            while (!finishedSegmentation)
            {
                // This is checked before each triangle, and a triangle can add up to three new
                // vertices. With maxVertices 180 the loop stops once vertCount exceeds 177, so a
                // segment holds at most 177 + 3 = 180 vertices. The first triangle of a segment
                // always fits, since vertCount starts at 0.
                if (vertCount > maxVertices - 3)
                    break;
                for (int i = 0; i < 3; i++)
                {
                    int index = mesh.triangles[offsetIndex + i];
                    int newIndex;
                    if (!lookup.TryGetValue(index, out newIndex))
                    {
                        newIndex = vertCount++;
                        lookup[index] = newIndex;
                    }
                    tris.Add(newIndex);
                }
                offsetIndex += 3;

                // Equality ends the split, so the index count is expected to be a multiple of
                // three.
                if (offsetIndex == mesh.triangles.Length)
                    finishedSegmentation = true;
            }
            // Arrays are sized to the vertices this segment actually uses and are indexed by the
            // new indices from lookup.
            Vector3[] vertices = ((attributes & (int)AttributeMask.Positions) != 0) ? new Vector3[vertCount] : null;
            Color32[] colors = ((attributes & (int)AttributeMask.Colors) != 0) ? new Color32[vertCount] : null;
            Vector2[] uv = ((attributes & (int)AttributeMask.UVs) != 0) ? new Vector2[vertCount] : null;
            Vector2[] uv2 = ((attributes & (int)AttributeMask.UV2s) != 0) ? new Vector2[vertCount] : null;
            Vector3[] normals = ((attributes & (int)AttributeMask.Normals) != 0) ? new Vector3[vertCount] : null;
            Vector4[] tangents = ((attributes & (int)AttributeMask.Tangents) != 0) ? new Vector4[vertCount] : null;
            BoneWeight[] weights = ((attributes & (int)AttributeMask.BoneWeights) != 0) ? new BoneWeight[vertCount] : null;
            // Bind poses are one a bone, not one a vertex, so they are kept whole.
            Matrix4x4[] bindposes = ((attributes & (int)AttributeMask.Bindposes) != 0) ? mesh.bindposes : null;

            foreach (KeyValuePair<int, int> kvp in lookup)
            {
                if ((attributes & (int)AttributeMask.Positions) != 0)
                {
                    Vector3 vert = mesh.vertices[kvp.Key];
                    // The scale removed from root is multiplied in here; for example, a vertex at
                    // (1,2,0) with old scale (2,2,1) becomes (2,4,0).
                    vertices[kvp.Value] = new Vector3(vert.x * oldScale.x, vert.y * oldScale.y, vert.z * oldScale.z);
                }
                if ((attributes & (int)AttributeMask.Colors) != 0)
                    colors[kvp.Value] = mesh.colors32[kvp.Key];
                if ((attributes & (int)AttributeMask.UVs) != 0)
                    uv[kvp.Value] = mesh.uv[kvp.Key];
                if ((attributes & (int)AttributeMask.UV2s) != 0)
                    uv2[kvp.Value] = mesh.uv2[kvp.Key];
                if ((attributes & (int)AttributeMask.Normals) != 0)
                    normals[kvp.Value] = mesh.normals[kvp.Key];
                if ((attributes & (int)AttributeMask.Tangents) != 0)
                    tangents[kvp.Value] = mesh.tangents[kvp.Key];
                if ((attributes & (int)AttributeMask.BoneWeights) != 0)
                    weights[kvp.Value] = mesh.boneWeights[kvp.Key];
            }

            // Only attributes present on the source are assigned, so each new mesh carries the
            // same set of arrays as the source.
            if ((attributes & (int)AttributeMask.Positions) != 0)
                m.vertices = vertices;
            if ((attributes & (int)AttributeMask.Colors) != 0)
                m.colors32 = colors;
            if ((attributes & (int)AttributeMask.UVs) != 0)
                m.uv = uv;
            if ((attributes & (int)AttributeMask.UV2s) != 0)
                m.uv2 = uv2;
            if ((attributes & (int)AttributeMask.Normals) != 0)
                m.normals = normals;
            if ((attributes & (int)AttributeMask.Tangents) != 0)
                m.tangents = tangents;
            if ((attributes & (int)AttributeMask.BoneWeights) != 0)
                m.boneWeights = weights;
            if ((attributes & (int)AttributeMask.Bindposes) != 0)
                m.bindposes = bindposes;

            // Triangles are set after the vertices because Unity checks the indices against the
            // current vertex count.
            m.triangles = tris.ToArray();
            // recalc misc attribs
            m.RecalculateBounds();
            // Passing true frees the CPU-side copy, so the segment mesh can no longer be read from
            // script afterwards.
            m.UploadMeshData(true);

            // Every segment shares the one material taken from the source renderer.
            filter.sharedMesh = m;
            renderer.sharedMaterial = material;
            toReturn.Add(go);
            segmentNum++;
        }

        return toReturn;
    }
}
