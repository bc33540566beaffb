using System.Collections.Generic;
using UnityEngine;
using InterSource;

/// <summary>The UI root: it opens and closes the windows and passes messages on.</summary>
public class UIMsgReceive : MonoBehaviour
{
    public static UIMsgReceive instance;

    public GameObject JiaZai;
    public ItemTipPanel itemTipPanel;
    public HelpPanel HelpPanel;
    public UIAtlas Res_ItemEffect;
    public UIAtlas SelectedEffect;
    public float SelectedEffectTime = 0.1f;
    public bool IsOpenFW;
    public XmlDataParse _xmlDataParse;
    public Dictionary<string, int> FunctionLevel = new Dictionary<string, int>();

    public void uiToui(Msgparam msg)
    {
        throw new System.NotImplementedException("Game core: UI root, message bus, game server stand-in, item icons (ShenLuItem, ZXJLItem)");
    }

    public void PanelOut(bool closeAll, bool playSound)
    {
        throw new System.NotImplementedException("Equipment obtain-way screen (EquipObtainWayPanel, EquipObtainWayItem, EquipObtainWayRow, EquipObtainWayStarItem)");
    }

    public void PlaySucceedEffect(Vector3 pos)
    {
        throw new System.NotImplementedException("Accessory upgrade screen (NewMedal)");
    }

    public void CloseAllLoginPanel()
    {
        throw new System.NotImplementedException("SDK bridge, update check and device calls (Recieve, SDKApi)");
    }

    void IsBackToLogin(bool sessionValid)
    {
        throw new System.NotImplementedException("SDK bridge, update check and device calls (Recieve, SDKApi)");
    }
}
