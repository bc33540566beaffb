using UnityEngine;

/// <summary>
/// A full-shield window: the UI root gives it Init(param), then Requestor(msg) with the message that
/// opened it.
/// </summary>
public class CustomBehavior : MonoBehaviour
{
    public virtual void Init(object param) { }

    public virtual void Requestor(FullShieldWindowMsg msg) { }
}

/// <summary>Opens the full-shield window named by menu, with its submenu and a parameter.</summary>
public class FullShieldWindowMsg
{
    public string menu;
    public string submenu;
    public object param;

    public FullShieldWindowMsg(string menu, string submenu, object param)
    {
        this.menu = menu;
        this.submenu = submenu;
        this.param = param;
    }
}

public enum EventTypes
{
    OpenCloseWindow_Event = 30011,
    SomeOneToFullShieldWindow_Event = 30012,
}
