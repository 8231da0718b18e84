// Stand-in for the iTween plug-in: PointOnPath on a smooth curve through the path's points, Hash,
// and MoveTo for the x axis with its completion message.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    GameObject moving;
    bool local;
    float fromX;
    float toX;
    float time;
    float elapsed;
    bool easeInOut;
    string onComplete;
    GameObject onCompleteTarget;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>
    /// The point at that fraction (clamped to 0..1) of a Catmull-Rom curve through every point,
    /// each section between two points taking an equal share.
    /// </summary>
    public static Vector3 PointOnPath(Vector3[] path, float percent)
    {
        if (path.Length == 1)
            return path[0];
        percent = Mathf.Clamp01(percent);
        int sections = path.Length - 1;
        int index = Mathf.Min((int)(percent * sections), sections - 1);
        float u = percent * sections - index;
        Vector3 a = index > 0 ? path[index - 1] : path[0] * 2 - path[1];
        Vector3 b = path[index];
        Vector3 c = path[index + 1];
        Vector3 d = index + 2 < path.Length ? path[index + 2] : c * 2 - b;
        return 0.5f * (b * 2 + (c - a) * u + (a * 2 - b * 5 + c * 4 - d) * (u * u) + (b * 3 - a - c * 3 + d) * (u * u * u));
    }

    /// <summary>
    /// Moves the object's x (local with "islocal") to "x" over "time" seconds, eased by "easetype"
    /// (easeInOutQuad or linear), then sends "oncomplete" to "oncompletetarget".
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        tween.moving = target;
        tween.local = args["islocal"] is bool isLocal && isLocal;
        tween.fromX = tween.local ? target.transform.localPosition.x : target.transform.position.x;
        tween.toX = System.Convert.ToSingle(args["x"]);
        tween.time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        tween.easeInOut = (string)args["easetype"] == "easeInOutQuad";
        tween.onComplete = (string)args["oncomplete"];
        tween.onCompleteTarget = (args["oncompletetarget"] as GameObject) ?? target;
        tween.elapsed = 0;
        tween.enabled = true;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = Mathf.Clamp01(elapsed / time);
        if (easeInOut)
            t = t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
        Vector3 p = local ? moving.transform.localPosition : moving.transform.position;
        p.x = fromX + (toX - fromX) * t;
        if (local)
            moving.transform.localPosition = p;
        else
            moving.transform.position = p;
        if (elapsed >= time)
        {
            enabled = false;
            if (onComplete != null)
                onCompleteTarget.SendMessage(onComplete);
        }
    }
}
