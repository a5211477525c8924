// Stand-in for NGUI's EventDelegate: a call to a method named on a MonoBehaviour, or to a C# callback,
// kept in lists such as UIButton.onClick and UITweener.onFinished and run by Execute.
// Views write one as {"target": "#A/B", "method": "OnClickGo"}.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public MonoBehaviour target;
    public string method;
    public bool oneShot;
    Callback mCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; method = methodName; }

    public bool Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        if (target == null || string.IsNullOrEmpty(method)) return false;
        // The view names an object; the method may sit on any of its MonoBehaviours.
        List<MonoBehaviour> behaviours = new List<MonoBehaviour> { target };
        behaviours.AddRange(target.GetComponents<MonoBehaviour>());
        foreach (MonoBehaviour mb in behaviours)
        {
            MethodInfo mi = mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (mi == null) continue;
            mi.Invoke(mb, null);
            return true;
        }
        Debug.LogError("EventDelegate: no method " + method + " on " + target.name);
        return false;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            del.Execute();
            if (i >= list.Count) break;
            if (list[i] != del) continue;
            if (del.oneShot) { list.RemoveAt(i); continue; }
            ++i;
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        EventDelegate del = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(del);
        return del;
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        return Add(list, callback);
    }
}
