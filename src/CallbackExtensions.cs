/*
 * Invokes a one-argument callback only when one is given, skipping null.
 */
using System;

public static class CallbackExtensions
{
    public static void CallCallback<T>(this Action<T> callback, T arg)
    {
        if (callback != null)
            callback(arg);
    }
}
