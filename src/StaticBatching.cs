using UnityEngine;

/// <summary>
/// This component provides static methods for merging mesh filters at runtime.
/// The neccessary component for static batching is built in. However, static
/// batching comes with a heavy memory and runtime cost: http://forum.unity3d.com/threads/72393
/// Therefore, meshes should only be merged when they are likely to remain close together. 
/// 
/// Static batching and non-continuous LODs don't get along at all:
/// http://opengameart.org/content/how-make-unity-glue-pieces-together-static-batching
/// </summary>
public static class StaticBatching {
    /// <summary>
    /// Convenience wrapper: asset location and storage location are the same
    /// </summary>
    public static void Batch(GameObject objectsRoot) {
        // Results are stored under the same root as the source objects.
        Batch(objectsRoot, objectsRoot.transform);
    }

    /// <summary>
    /// Runtime static batch, does not save to asset database
    /// </summary>
    public static void Batch(GameObject objectsRoot, Transform storageObjectsRoot) {
        // A new item per call, so settings never carry over between batches.
        StaticBatchingItem item = new StaticBatchingItem();
        
        item.minVertexCount = 0;
        item.withGrid = false;
        
        item.Batch(objectsRoot, storageObjectsRoot);
    }

    public static void BatchAndSave(GameObject root) {
    }
}
