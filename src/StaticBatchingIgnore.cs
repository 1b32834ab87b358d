using UnityEngine;

/// <summary>
/// The StaticBatchingIgnore component, added to meshrenderers, will cause the objects
/// it is present on not to be static bathced.
/// </summary>
public class StaticBatchingIgnore : MonoBehaviour
{

}
