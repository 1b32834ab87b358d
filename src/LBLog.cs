/*
 * Passes warnings straight on to Unity's Debug.LogWarning.
 */
using UnityEngine;

public static class LBLog
{
    public static void LogWarning(object message)
    {
        Debug.LogWarning(message);
    }
}
