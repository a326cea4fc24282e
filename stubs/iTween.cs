// Stand-in for iTween, the tween library that no registry serves: MoveTo and MoveBy move an object
// frame by frame on the engine stand-in, and Stop ends its tweens. Only what the game calls.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInOutSine
    }

    public enum LoopType
    {
        none,
        pingPong
    }

    private Vector3 from;
    private Vector3 to;
    private float duration;
    private float elapsed;
    private bool isLocal;
    private EaseType easeType;
    private LoopType loopType;
    private string onComplete;
    private object onCompleteParams;

    /// <summary>Pairs of name and value.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    /// <summary>Moves to "position" at "speed" units a second, then sends "oncomplete" with
    /// "oncompleteparams" to the object.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3 start = target.transform.position;
        Vector3 end = (Vector3)args["position"];
        Launch(target, args, start, end, (end - start).magnitude / Convert.ToSingle(args["speed"]), false);
    }

    /// <summary>Moves by "amount" over "time" seconds, in local space when "islocal".</summary>
    public static void MoveBy(GameObject target, Hashtable args)
    {
        bool isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        Vector3 start = isLocal ? target.transform.localPosition : target.transform.position;
        Launch(target, args, start, start + (Vector3)args["amount"], Convert.ToSingle(args["time"]), isLocal);
    }

    public static void Stop(GameObject target)
    {
        iTween tween;
        while ((tween = target.GetComponent<iTween>()) != null)
        {
            Destroy(tween);
        }
    }

    private static void Launch(GameObject target, Hashtable args, Vector3 start, Vector3 end, float duration, bool isLocal)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = start;
        tween.to = end;
        tween.duration = duration;
        tween.isLocal = isLocal;
        tween.easeType = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
        tween.loopType = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
        tween.onComplete = (string)args["oncomplete"];
        tween.onCompleteParams = args["oncompleteparams"];
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        float progress = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
        float eased = easeType == EaseType.linear ? progress : (1 - Mathf.Cos(Mathf.PI * progress)) / 2;
        Vector3 position = Vector3.Lerp(from, to, eased);
        if (isLocal)
        {
            transform.localPosition = position;
        }
        else
        {
            transform.position = position;
        }
        if (progress < 1)
        {
            return;
        }
        if (loopType == LoopType.pingPong)
        {
            to = from;
            from = position;
            elapsed = 0;
            return;
        }
        Destroy(this);
        if (onComplete != null)
        {
            gameObject.SendMessage(onComplete, onCompleteParams);
        }
    }
}
