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

    /// <summary>A fresh slot of the owner's pop-up: no effect until an icon is loaded.</summary>
    public void init(GameObject owner)
    {
        OpenEffect = false;
        StartLoading = false;
        ItemEffect.gameObject.SetActive(false);
    }

    void Update()
    {
        if (!StartLoading || ItemTex.mainTexture == null)
        {
            return;
        }
        StartLoading = false;
        ItemEffect.gameObject.SetActive(OpenEffect);
        EquipUtil.AddItemEffect(ItemEffect, OpenEffect ? EffectColor : string.Empty);
    }
}

public class NewFunctionNoticeController : MonoBehaviour
{
    public static NewFunctionNoticeController Instance;

    public float CloseTime = 0.3f;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>Shrinks the pop-up (a notice or an achievement alike) with an iTween, then destroys it.</summary>
    public void CloseTween(GameObject go, bool isAchieve = false)
    {
        iTween.ScaleTo(go, Vector3.zero, CloseTime);
        Destroy(go, CloseTime);
    }
}
