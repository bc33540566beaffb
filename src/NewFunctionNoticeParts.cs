using System.Collections.Generic;
using UnityEngine;

/// <summary>A feature notice read from its XML.</summary>
public struct ItemData
{
    public string iconName;
    public string label;
}

public class ClickPanelItems : MonoBehaviour
{
    public UILabel label;
    public UISprite icon;
    public UISprite iconText;
}

public class AchieveParam
{
    public int mID;
    public string mName;
    public string mAchieve;
    public List<string> mItem = new List<string>();
}

/// <summary>A reward slot of a pop-up; it shows its quality effect once its icon is there.</summary>
public class SevenDayItem : MonoBehaviour
{
    public int TypeID;
    public UILabel Num;
    public UISprite ItemEffect;
    public UITexture ItemTex;
    public bool OpenEffect;
    public bool StartLoading;
    public string EffectColor = string.Empty;

    public void init(GameObject owner)
    {
        throw new System.NotImplementedException("New-feature and achievement pop-ups (NewFunctionNotice)");
    }
}

public class NewFunctionNoticeController : MonoBehaviour
{
    public static NewFunctionNoticeController Instance;

    /// <summary>Tweens the pop-up out, then destroys it.</summary>
    public void CloseTween(GameObject go, bool isAchieve = false)
    {
        throw new System.NotImplementedException("New-feature and achievement pop-ups (NewFunctionNotice)");
    }
}
