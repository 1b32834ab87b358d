using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Runs the game's web requests as coroutines on an object of its own that survives scene loads.
public class Loom : MonoBehaviour
{
    public delegate void WWWCallback(Result<string> result);

    private static Loom instance;

    public static void Download(string url, Dictionary<string, string> fields, WWWCallback callback)
    {
        if (instance == null)
        {
            GameObject go = new GameObject("Loom");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<Loom>();
        }
        instance.StartCoroutine(instance.Post(url, fields, callback));
    }

    private IEnumerator Post(string url, Dictionary<string, string> fields, WWWCallback callback)
    {
        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, string> field in fields)
        {
            // A form cannot carry a null value (the player's country is unset until known).
            if (field.Value != null)
                form.AddField(field.Key, field.Value);
        }

        WWW www = new WWW(url, form);
        yield return www;

        if (callback != null)
            callback(new Result<string>(www.text, www.error));
    }
}
