/*
 * A helper panel for the equipment-source screen. On Start it clears its labels, scales itself to
 * the screen, writes the level needed for each locked feature and places the power readout.
 * Buttons post open-window messages by name, and five of them are first checked against the
 * FunctionLevel table. Start must run before any button is used, because it caches the UI receiver
 * that OpenWindow uses.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using InterMsg;
using InterSource;


/// <summary>
/// 装备获取界面的小助手, 不具通用性, 不要调用
/// </summary>
public class SmallAssistantPanel : MonoBehaviour
{
    /// <summary>
    /// Indices into labelList. ZhuangBei is also passed as the open parameter for the equipment
    /// button.
    /// </summary>
    private const int ZhuangBei = 0;
    private const int XunZhang = 1;
    private const int YuanShen = 2;
    private const int DuanZao = 3;
    private const int ZuoQi = 4;
    private const int ChiBang = 5;
    private const int ShenQi = 6;
    public List<UILabel> labelList;
    public GameObject powerPre;
    public UILabel powerLabel;

    public GameObject bgAndContent;

    private UIMsgReceive _UIMsgReceive;


    void Start()
    {
        Init();
        ShowLevel();
        ShowPower();
    }

    private void Init()
    {
        _UIMsgReceive = Global.uiMsgReceive;
        foreach (var label in labelList)
        {
            label.text = String.Empty;
        }

        AdjustScreen();
    }

    private void AdjustScreen()
    {
        bgAndContent.transform.localScale = DisplayMap.UICameraSize * Vector3.one;
        float sX = (float) Screen.width/(float) Screen.height;
        // Screens narrower than the 1280:720 aspect are also shrunk by a width ratio. At 1024x768,
        // h = 768/720*1280 ≈ 1365.3 and p = 1024/1365.3 = 0.75.
        if (sX<1.7777778f)
        {
           float h = (float)Screen.height/720*1280;
           float p = Screen.width/h;
           bgAndContent.transform.localScale = bgAndContent.transform.localScale*p;
        }
    }

    private void ShowLevel()
    {
        // Only five features are looked up, so the ZhuangBei and ShenQi labels stay empty.
        int xunzhangLv = Global.uiMsgReceive.FunctionLevel["勋章"];
        int yuanshenLv = Global.uiMsgReceive.FunctionLevel["元神"];
        int duanzaoLv = Global.uiMsgReceive.FunctionLevel["锻造"];
        int zuoqiLv = Global.uiMsgReceive.FunctionLevel["坐骑"];
        int chibangLv = Global.uiMsgReceive.FunctionLevel["翅膀"];

        HandleLabel(xunzhangLv, XunZhang);
        HandleLabel(yuanshenLv, YuanShen);
        HandleLabel(duanzaoLv, DuanZao);
        HandleLabel(zuoqiLv, ZuoQi);
        HandleLabel(chibangLv, ChiBang);
    }

    private void HandleLabel(int targetLv, int labelIndex)
    {
        // Any reborn level above zero leaves the label empty. Otherwise "Lv.N" appears only while
        // the character is below level N.
        if (LeiShenWindow.IsMobile()==false && Global.mInterClient.mMainCharacter.mRebornLevel>0) return; 
        //目前 神器 是最后一个功能

        //都转生了,不再显示其他开启条件
        //转生等级大于等于1 不显示本地需求
        if (Global.mInterClient.mMainCharacter.mRebornLevel > 0)
        {
            return;
        }

        int characterLv = Global.mInterClient.mMainCharacter.mLevel;
        if (characterLv < targetLv)
        {
            labelList[labelIndex].text = "Lv." + targetLv;
        }
    }

    private void ShowPower()
    {
        int power = Global.mInterClient.mMainCharacter.mAllce;
        string _allce = power.ToString();
		
        //显示到UI上去.
        powerLabel.text = _allce;
        
        int offsetX = -5;
        if (_allce.Length > 5)
        {
            // Numbers longer than five digits shift left 7.5 units per extra digit, truncated to
            // an integer. Eight digits give -5 - 22 = -27.
            offsetX = offsetX - (int)((_allce.Length - 5) * 7.5f);
        }
        var pos = powerPre.transform.localPosition;
        pos.x = offsetX;
        // The prefix and the number always share the same x.
        powerPre.transform.localPosition = pos;

        pos = powerLabel.transform.localPosition;
        pos.x = offsetX;
        powerLabel.transform.localPosition = pos;
    }

    public void OnClose()
    {
        Global.OpenCloseSound();
        Msgparam msgparam = new Msgparam();
        msgparam.msgType = (int)EventTypes.OpenCloseWindow_Event;
        Global.uiMsgReceive.uiToui(msgparam);
    }

    public void OnButtonClick(String senderName)
    {
        Global.OpenCloseSound();
        switch (senderName)
        {
            case "zhuangbei":
                // ZhuangBei and shenqi open without a level check.
                OpenWindow("BOSS", null, ZhuangBei);
                break;
            case "xunzhang":

                if (CheckLevel("勋章"))
                {
                    OpenWindow("角色", "勋章");
                }
                break;
            case "yuanshen":
                if (CheckLevel("元神"))
                {
                    OpenWindow("角色", "元神");
                }
                break;
            case "duanzao":
                if (CheckLevel("锻造"))
                {
                    OpenWindow("锻造", "装备强化");
                }
                break;
            case "zuoqi":
                if (CheckLevel("坐骑"))
                {
                    OpenWindow("坐骑", null);
                }
                break;
            case "chibang":
                if (CheckLevel("翅膀"))
                {
                    OpenWindow("翅膀", null);
                }
                break;
            case "shenqi":
                OpenWindow("神器精炼", null);
                break;
            default:
                break;
        }
    }

    private bool CheckLevel(string typeName)
    {
        // A reborn level above zero opens any feature. Otherwise the character's level must reach
        // the table value; if it does not, an alert names the feature and its level, and false is
        // returned.
        int targetLevel = Global.uiMsgReceive.FunctionLevel[typeName];

        if (LeiShenWindow.IsMobile() == false && Global.mInterClient.mMainCharacter.mRebornLevel > 0)
        {
            return true;
        }
        //目前 神器 是最后一个功能

        //都转生了,不再显示其他开启条件 不受等级影响
        if (Global.mInterClient.mMainCharacter.mRebornLevel > 0)
        {
            return true;
        }

        int characterLv = Global.mInterClient.mMainCharacter.mLevel;
        if (characterLv >= targetLevel)
        {
            return true;
        }
        else
        {
            Global.Alert(string.Concat(typeName , "功能" , targetLevel , "级开启，赶快去升级吧!"));
            return false;
        }
    }

    private void OpenWindow(String name, String subname, object param = null)
    {
        FullShieldWindowMsg fullShieldWindowMsg = new FullShieldWindowMsg(name, subname, param);
        Msgparam msgparam = new Msgparam((int)EventTypes.SomeOneToFullShieldWindow_Event, 0, fullShieldWindowMsg);
        // Sent through the receiver cached in Init rather than through Global.uiMsgReceive.
        _UIMsgReceive.uiToui(msgparam);
    }
}
