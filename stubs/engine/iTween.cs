// Stand-in for the iTween animation library: MoveTo moves an object to the given y over the given
// time, then its iTween component goes.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    float fromY, toY, time, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.fromY = target.transform.position.y;
        tween.toY = System.Convert.ToSingle(args["y"]);
        tween.time = System.Convert.ToSingle(args["time"]);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        var p = transform.position;
        p.y = elapsed >= time ? toY : fromY + (toY - fromY) * elapsed / time;
        transform.position = p;
        if (elapsed >= time) DestroyImmediate(this);
    }
}
