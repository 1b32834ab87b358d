/*
 * A MonoBehaviour base with a typed Instantiate, reparenting that resets local transform and
 * layer, and a delayed-call coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

public class MonoBehaviourExt : MonoBehaviour
{
    public static T Instantiate<T>(T original) where T : UnityEngine.Object
    {
        return (T)UnityEngine.Object.Instantiate(original);
    }

    public void SetParent(Transform parent)
    {
        gameObject.SetParent(parent.gameObject);
    }

    public IEnumerator WaitAndCall(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
