/*
 * A finger-down touch on this object calls HideAndShowFinishWindow(false) on
 * ReviveManager.Instance.
 */
using UnityEngine;
/// <summary>
/// Unity adds TBFingerDown when it is missing, so GetComponent in Start finds one.
/// </summary>
[RequireComponent(typeof(TBFingerDown))]
public class FinishGameButton : MonoBehaviour
{
    private void Start()
    {
        base.GetComponent<TBFingerDown>().OnFingerDown += delegate (TBFingerDown sender)
        {
            ReviveManager.Instance.HideAndShowFinishWindow(false);
        };
    }
}
