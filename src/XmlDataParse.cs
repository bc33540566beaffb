using UnityEngine;

/// <summary>Runs the links of the game's texts, such as "event:fly_<map>_<x>_<y>[_<target>]".</summary>
public class XmlDataParse : MonoBehaviour
{
    public static XmlDataParse mInstance;

    public string mFlyButtonData = string.Empty;
    public int mFlyButtonState;

    /// <summary>Flies the player to the place that mFlyButtonData names.</summary>
    public void Click_FlyButton()
    {
        throw new System.NotImplementedException("Objective row and small assistant (TuJingItem, SmallAssistantPanel)");
    }

    public void ParseLinkText(string link, string param, bool fromTask, int index)
    {
        throw new System.NotImplementedException("Equipment obtain-way screen (EquipObtainWayPanel, EquipObtainWayItem, EquipObtainWayRow, EquipObtainWayStarItem)");
    }
}
