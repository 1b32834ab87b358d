// Stand-in for iTween: ShakePosition jiggles the target's local position for the given time and then puts it back.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 origin;
    Vector3 amount;
    float time;
    bool ignoreTimeScale;
    float elapsed;
    bool shaking;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void ShakePosition(GameObject target, Hashtable args)
    {
        iTween shake = target.GetComponent<iTween>();
        if (shake == null)
            shake = target.AddComponent<iTween>();
        if (!shake.shaking)
            shake.origin = target.transform.localPosition;
        shake.shaking = true;
        shake.amount = new Vector3(Number(args, "x"), Number(args, "y"), Number(args, "z"));
        shake.time = args.ContainsKey("time") ? Number(args, "time") : 1f;
        shake.ignoreTimeScale = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
        shake.elapsed = 0f;
    }

    static float Number(Hashtable args, string key)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0f;
    }

    void Update()
    {
        if (!shaking)
            return;
        elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (elapsed >= time)
        {
            transform.localPosition = origin;
            shaking = false;
            return;
        }
        // Offsets stay at full size until the end here, while iTween shrinks the shake as its time
        // runs out.
        transform.localPosition = origin + new Vector3(
            UnityEngine.Random.Range(-amount.x, amount.x),
            UnityEngine.Random.Range(-amount.y, amount.y),
            UnityEngine.Random.Range(-amount.z, amount.z));
    }
}
