using UnityEngine;

/// <summary>The menu window's frame.</summary>
public static class AfMenuController
{
    public static void InstanceSetTitle(string title)
    {
        throw new System.NotImplementedException("Equipment obtain-way screen (EquipObtainWayPanel, EquipObtainWayItem, EquipObtainWayRow, EquipObtainWayStarItem)");
    }
}

public static class LeiShenWindow
{
    public static bool IsMobile()
    {
        throw new System.NotImplementedException("Objective row and small assistant (TuJingItem, SmallAssistantPanel)");
    }
}

/// <summary>The shop, which is not in these scripts.</summary>
public static class Mall
{
    public static void SetCurPage(int page)
    {
        throw new System.NotImplementedException("Accessory upgrade screen (NewMedal)");
    }
}

public class NewFaBao : MonoBehaviour { }

public delegate void openJiFenShop();
