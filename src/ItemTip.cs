using System.Collections;
using UnityEngine;
using InterMsg;

/// <summary>The item tip: an item's name and attributes.</summary>
public class ItemTipPanel : MonoBehaviour
{
    /// <summary>The frame of the slot that opened the tip, hidden when the tip closes.</summary>
    public GameObject mTargetTip;
    public UILabel NameLabel;
    public UILabel AttrLabel;

    public void Init(InterItem item, int typeId)
    {
        Init(item, typeId, string.Empty, true, true, -1);
    }

    public void Init(InterItem item, int typeId, string owner, bool hideUse, bool hideCompare, int bagPos)
    {
        gameObject.SetActive(true);
        EquipUtil.GetDesp(typeId, Show, null);
    }

    private void Show(InterItemDef def, object param)
    {
        NameLabel.text = def.mName;
        AttrLabel.text = Global.mInterClient.GetItemAttribute(def);
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
        if (mTargetTip != null)
        {
            mTargetTip.SetActive(false);
            mTargetTip = null;
        }
    }
}

/// <summary>A help text in a window of its own.</summary>
public class HelpPanel : MonoBehaviour
{
    public UILabel TitleLabel;
    public UILabel TextLabel;

    /// <summary>Shows the text in a box of that size; depth and font are the renderer's.</summary>
    public void ShowHelp(string title, string text, int depth, string font, int width, int height)
    {
        TitleLabel.text = title;
        TextLabel.text = text;
        TextLabel.width = width;
        TextLabel.height = height;
        gameObject.SetActive(true);
    }
}

public delegate void GetDespDone(InterItemDef itemdef, object param);

/// <summary>Item descriptions and their quality effects.</summary>
public static class EquipUtil
{
    /// <summary>Calls back with the description: now when it is cached, else once the server has sent it.</summary>
    public static void GetDesp(int typeId, GetDespDone done, object param)
    {
        InterItemDef def;
        if (Global.mInterClient.mItemDesp2.TryGetValue(typeId, out def))
        {
            done(def, param);
            return;
        }
        Global.mInterClient.GetItemDesp(typeId, string.Empty);
        Global.uiMsgReceive.StartCoroutine(WaitDesp(typeId, done, param));
    }

    private static IEnumerator WaitDesp(int typeId, GetDespDone done, object param)
    {
        while (!Global.mInterClient.mItemDesp2.ContainsKey(typeId))
        {
            yield return null;
        }
        done(Global.mInterClient.mItemDesp2[typeId], param);
    }

    /// <summary>The effect sprite of a quality: blue, pink or yellow; "" for none.</summary>
    public static string GetEffectColor(int quality, object param = null)
    {
        switch (quality)
        {
            case 2:
                return "lan";
            case 3:
                return "fen";
            case 4:
                return "huang";
            default:
                return string.Empty;
        }
    }

    /// <summary>Shows that effect on the sprite; "" clears it.</summary>
    public static void AddItemEffect(UISprite sprite, string color, object param = null)
    {
        sprite.spriteName = color;
    }
}

public static class ToolsID2String
{
    /// <summary>The icon file's name of an icon id.</summary>
    public static string tran(int iconId)
    {
        return iconId.ToString();
    }
}

/// <summary>A reward slot: icon, count and quality effect.</summary>
public class RewardItem : MonoBehaviour
{
    public UITexture icon;
    public UILabel count;
    public UISprite effect;

    /// <summary>A count of "0" shows none.</summary>
    public void AutoSetData(int typeId, string count, object param)
    {
        this.count.text = count == "0" ? string.Empty : count;
        EquipUtil.GetDesp(typeId, OnGetDesp, param);
    }

    private void OnGetDesp(InterItemDef def, object param)
    {
        EquipUtil.AddItemEffect(effect, EquipUtil.GetEffectColor(def.mQuality));
        Global.netload.LoadData("data/i/" + ToolsID2String.tran(def.mIconID) + ".png", OnIcon, null);
    }

    private void OnIcon(object retValue, object param)
    {
        if (retValue != null)
        {
            icon.mainTexture = Global.byte2texture((byte[])retValue);
        }
    }
}
