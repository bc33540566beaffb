// Stand-in for NGUI's event parts (UIEventListener, UIButton, EventDelegate) and iTween: a tap that the
// host sends as OnPress/OnClick reaches the delegates the game's scripts set.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Taps that the host sends as OnClick or OnPress reach the game's delegates: UIEventListener calls
/// onClick, and UIButton runs its EventDelegate lists, each finding its method by name.
/// </summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick() { if (onClick != null) onClick(gameObject); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public List<EventDelegate> onPress = new List<EventDelegate>();

    void OnClick() { EventDelegate.Execute(onClick); }

    void OnPress(bool isPressed) { if (isPressed) EventDelegate.Execute(onPress); }
}

/// <summary>A script's method by name, with the parameters to call it with.</summary>
public class EventDelegate
{
    public class Parameter
    {
        public Object obj;
        public Parameter(Object obj) { this.obj = obj; }
    }

    private readonly MonoBehaviour mTarget;
    private readonly string mMethodName;
    public Parameter[] parameters;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
        MethodInfo m = Host.FindMethod(target.GetType(), methodName);
        parameters = new Parameter[m == null ? 0 : m.GetParameters().Length];
    }

    public void Execute()
    {
        if (mTarget == null) return;
        MethodInfo m = Host.FindMethod(mTarget.GetType(), mMethodName);
        object[] args = parameters.Length == 0 ? null : System.Array.ConvertAll(parameters, p => (object)p?.obj);
        m.Invoke(mTarget, args);
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        if (!list.Contains(ev)) list.Add(ev);
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate ev in list.ToArray()) ev.Execute();
    }
}

/// <summary>A tween on a game object: it runs over its time, then removes itself.</summary>
public class iTween : MonoBehaviour
{
    private Vector3 from, to;
    private float time, elapsed;

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = target.transform.localScale;
        tween.to = scale;
        tween.time = time;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        // The scale changes linearly here, unlike iTween, whose ScaleTo eases by default.
        transform.localScale = Vector3.Lerp(from, to, time > 0 ? elapsed / time : 1f);
        if (elapsed >= time) Destroy(this);
    }
}
