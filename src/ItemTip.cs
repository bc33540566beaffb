using UnityEngine;
using InterMsg;

/// <summary>The item tip: an item's name and attributes.</summary>
public class ItemTipPanel : MonoBehaviour
{
    /// <summary>The frame of the slot that opened the tip, hidden when the tip closes.</summary>
    public GameObject mTargetTip;

    public void Init(InterItem item, int typeId)
    {
        throw new System.NotImplementedException("Game core: UI root, message bus, game server stand-in, item icons (ShenLuItem, ZXJLItem)");
    }

    public void Init(InterItem item, int typeId, string owner, bool hideUse, bool hideCompare, int bagPos)
    {
        throw new System.NotImplementedException("Game core: UI root, message bus, game server stand-in, item icons (ShenLuItem, ZXJLItem)");
    }
}

/// <summary>A help text in a window of its own.</summary>
public class HelpPanel : MonoBehaviour
{
    public void ShowHelp(string title, string text, int depth, string font, int width, int height)
    {
        throw new System.NotImplementedException("Challenge levels (SuccessiveLevelsPanel, SuccessiveResult)");
    }
}

public delegate void GetDespDone(InterItemDef itemdef, object param);

/// <summary>Item descriptions and their quality effects.</summary>
public static class EquipUtil
{
    public static void GetDesp(int typeId, GetDespDone done, object param)
    {
        throw new System.NotImplementedException("Game core: UI root, message bus, game server stand-in, item icons (ShenLuItem, ZXJLItem)");
    }

    /// <summary>The effect sprite of a quality, "" for none.</summary>
    public static string GetEffectColor(int quality, object param = null)
    {
        throw new System.NotImplementedException("Game core: UI root, message bus, game server stand-in, item icons (ShenLuItem, ZXJLItem)");
    }

    public static void AddItemEffect(UISprite sprite, string color, object param = null)
    {
        throw new System.NotImplementedException("Game core: UI root, message bus, game server stand-in, item icons (ShenLuItem, ZXJLItem)");
    }
}

public static class ToolsID2String
{
    public static string tran(int iconId)
    {
        throw new System.NotImplementedException("Game core: UI root, message bus, game server stand-in, item icons (ShenLuItem, ZXJLItem)");
    }
}

/// <summary>A reward slot: icon, count and quality effect.</summary>
public class RewardItem : MonoBehaviour
{
    public void AutoSetData(int typeId, string count, object param)
    {
        throw new System.NotImplementedException("Game core: UI root, message bus, game server stand-in, item icons (ShenLuItem, ZXJLItem)");
    }
}
