// Stand-in for PlayMakerFSM, a visual-scripting plug-in whose state graphs live in scenes and are
// not rebuilt here: a plain component that keeps named variables and the last event sent to it.
using System.Collections.Generic;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    public readonly FsmVariables FsmVariables = new FsmVariables();

    /// <summary>The last event sent, which a state graph would act on.</summary>
    public string lastEvent;

    public void SendEvent(string eventName)
    {
        lastEvent = eventName;
    }
}

public class FsmVariables
{
    private readonly Dictionary<string, object> variables = new Dictionary<string, object>();

    public FsmBool GetFsmBool(string name) { return Get<FsmBool>(name); }
    public FsmFloat GetFsmFloat(string name) { return Get<FsmFloat>(name); }
    public FsmString GetFsmString(string name) { return Get<FsmString>(name); }
    public FsmVector3 GetFsmVector3(string name) { return Get<FsmVector3>(name); }

    /// <summary>The named variable, made on first use.</summary>
    private T Get<T>(string name) where T : new()
    {
        object variable;
        if (!variables.TryGetValue(name, out variable))
        {
            variables[name] = variable = new T();
        }
        return (T)variable;
    }
}

public class FsmVariable<T>
{
    public T Value;
}

public class FsmBool : FsmVariable<bool> { }
public class FsmFloat : FsmVariable<float> { }
public class FsmString : FsmVariable<string> { }
public class FsmVector3 : FsmVariable<Vector3> { }
