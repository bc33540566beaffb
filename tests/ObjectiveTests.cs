/*
 * xUnit tests of TuJingItem objective rows and of SmallAssistantPanel. Rows are made by
 * Scenes.Objective from a name, a target string, a done count and a maximum. The windows they open
 * are OtherWindow prefabs registered by name through Scenes.Window, so each test can read back the
 * param and FullShieldWindowMsg a window received. Route results are read from DisplayMap's static
 * fields, and timed polling is driven with Host.Run.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ObjectiveTests
{
    /// <summary>A window of the game that is not in these scripts: it keeps the message that opened it.</summary>
    public class OtherWindow : CustomBehavior
    {
        public object param;
        public FullShieldWindowMsg msg;
        public override void Init(object param) { this.param = param; }
        public override void Requestor(FullShieldWindowMsg msg) { this.msg = msg; }
    }

    /// <summary>
    /// Finds the OtherWindow under UIMsgReceive.instance first, then runs PanelOut(true, false) and
    /// one frame, and returns the window so its recorded param or msg can be read.
    /// </summary>
    private static OtherWindow Opened()
    {
        OtherWindow window = Scenes.Child<OtherWindow>(UIMsgReceive.instance);
        UIMsgReceive.instance.PanelOut(true, false);
        Host.Frame();
        return window;
    }

    private static void RegisterWindows(params string[] names)
    {
        foreach (string name in names) Scenes.Window(Host.Prefab<OtherWindow>(), name);
    }

    [Fact]
    public void ObjectiveRowShowsItsTargetWalksFliesAndOpensWhereMoreAttemptsAreHad()
    {
        // A done count of 1 out of 3 shows 1/3, with the fly and add buttons hidden.
        TuJingItem row = Scenes.Objective("击杀世界boss", "m1*120*45*x*Guard", 1, 3);
        RegisterWindows("BOSS");
        Assert.Equal("[u]击杀世界boss[/u]", row.tuJingNameLable.text);
        Assert.Equal("1/3", row.ciShuLable.text);
        Assert.False(row.feiXie.activeSelf);
        Assert.False(row.addCiShuBut.activeSelf);

        // Setting the player as moving and on a task checks that OnGoClick clears both task flags.
        DisplayMap.mTarget.mMoving = true;
        DisplayMap.mIsDoTask = DisplayMap.mIsDoingTask = true;
        row.OnGoClick();
        Assert.False(DisplayMap.mIsDoTask || DisplayMap.mIsDoingTask);
        // The target m1*120*45*x*Guard becomes the route m1,120,45,Guard, dropping the fourth
        // field; the last-find fields hold the same parts, and the BOSS window opens with param 1.
        Assert.Equal("m1,120,45,Guard", DisplayMap.mRoute);
        Assert.Equal(("m1", 120, 45, "Guard"), (DisplayMap.mLastFindMap, DisplayMap.mLastFindMapX, DisplayMap.mLastFindMapY, DisplayMap.mLastFindTargetName));
        Assert.Equal(1, Opened().param);

        // OnFeiXieClick is called directly although feiXie is hidden; it builds the fly event from
        // the same parts, and after one frame the player is on map m1.
        row.OnFeiXieClick();
        Assert.Equal("event:fly_m1_120_45_Guard", XmlDataParse.mInstance.mFlyButtonData);
        Host.Frame();
        Assert.Equal("m1", Global.mInterClient.mMap.mMap_ID);

        // At 3 out of 3 the add button shows, and going gives no route, an alert and a
        // VcoinShopList 0 0 request.
        row = Scenes.Objective("商城消费", "m2*5*6", 3, 3);
        Assert.True(row.addCiShuBut.activeSelf);
        row.OnGoClick();
        Assert.Null(DisplayMap.mRoute);
        Assert.Equal("次数不足，请添加", UIMsgReceive.instance.AlertLabel.text);
        Assert.Contains("VcoinShopList 0 0", Global.mInterClient.Requests);
    }

    [Fact]
    public void AContestTargetIsPolledEachSecondUntilAPlayerStandsThere()
    {
        TuJingItem row = Scenes.Objective("武林争霸", "tc01*30*40*x*武林争霸", 0, 1);
        row.OnGoClick();
        Assert.Equal("tc01,30,40,武林争霸", DisplayMap.mRoute);
        Global.mInterClient.mMap.mMap_ID = "tc02";
        // Two seconds with nobody at 30,40 leave the route unchanged.
        Host.Run(2f);
        Assert.Equal("tc01,30,40,武林争霸", DisplayMap.mRoute);
        DisplayMap.mLayerMid.Place(new DisplayObjectPlayer { mName = "盟主" }, 30, 40);
        // Once a player named 盟主 stands there, 1.1 seconds (just over one poll) route to that
        // player on the current map tc02 and clear mLastFindMap.
        Host.Run(1.1f);
        Assert.Equal("tc02,30,40,盟主", DisplayMap.mRoute);
        Assert.Null(DisplayMap.mLastFindMap);

        // Going again keeps that route and records 盟主 as the last target.
        row.OnGoClick();
        Assert.Equal("tc02,30,40,盟主", DisplayMap.mRoute);
        Assert.Equal("盟主", DisplayMap.mLastFindTargetName);
    }

    [Fact]
    public void AddOpensTheBossTabOrTheRechargeWindow()
    {
        // Maps each objective name to the param the BOSS window should receive from the add
        // button.
        var tabs = new Dictionary<string, object> { { "击杀精英boss", 0 }, { "击杀地图boss", 0 }, { "击杀VIPboss", 2 } };
        foreach (var tab in tabs)
        {
            TuJingItem row = Scenes.Objective(tab.Key, string.Empty, 0, 1);
            RegisterWindows("BOSS");
            row.OnAddClick();
            Assert.Equal(tab.Value, Opened().param);
        }
        // 每日充值 opens the 充值 window instead, read back from its msg.menu.
        TuJingItem recharge = Scenes.Objective("每日充值", string.Empty, 0, 1);
        RegisterWindows("充值");
        recharge.OnAddClick();
        Assert.Equal("充值", Opened().msg.menu);
    }

    [Fact]
    public void AssistantShowsLevelsPowerAndScaleAndOpensOnlyOpenFeatures()
    {
        SmallAssistantPanel assistant = Scenes.Assistant();
        // The resolution is set before the frame, and from 1024 by 768 the panel scale is expected
        // as 0.75, to 3 decimals.
        Screen.SetResolution(1024, 768, true);
        RegisterWindows("BOSS", "角色", "锻造", "神器精炼");
        Host.Frame();
        // Of seven labels only the third and sixth carry level text, and the power label and its
        // prefix sit at x -27.
        Assert.Equal(new[] { "", "", "Lv.50", "", "", "Lv.60", "" }, assistant.labelList.ConvertAll(l => l.text));
        Assert.Equal(-27f, assistant.powerLabel.transform.localPosition.x);
        Assert.Equal(-27f, assistant.powerPre.transform.localPosition.x);
        Assert.Equal(0.75f, assistant.bgAndContent.transform.localScale.x, 3);

        // xunzhang opens 角色 with submenu 勋章, yuanshen is still locked below level 50 and alerts,
        // and zhuangbei plays the click sound.
        assistant.OnButtonClick("xunzhang");
        OtherWindow medal = Scenes.Child<OtherWindow>(UIMsgReceive.instance);
        Assert.Equal(("角色", "勋章"), (medal.msg.menu, medal.msg.submenu));
        assistant.OnButtonClick("yuanshen");
        Assert.Equal("元神功能50级开启，赶快去升级吧!", UIMsgReceive.instance.AlertLabel.text);
        assistant.OnButtonClick("zhuangbei");
        Assert.True(UIMsgReceive.instance.ClickAudio.isPlaying);

        // Two OnClose calls close the opened window but keep the assistant, and the third closes
        // the assistant.
        assistant.OnClose();
        assistant.OnClose();
        Host.Frame();
        Assert.True(medal == null);
        Assert.False(assistant == null);
        assistant.OnClose();
        Host.Frame();
        Assert.True(assistant == null);
    }

    [Fact]
    public void OnceRebornTheAssistantShowsNoLevelsAndOpensEveryFeature()
    {
        SmallAssistantPanel assistant = Scenes.Assistant();
        RegisterWindows("翅膀");
        // With reborn level 1, every label is empty and a feature such as 翅膀 opens.
        Global.mInterClient.mMainCharacter.mRebornLevel = 1;
        Host.Frame();
        Assert.All(assistant.labelList, l => Assert.Equal(string.Empty, l.text));
        assistant.OnButtonClick("chibang");
        Assert.Equal("翅膀", Scenes.Child<OtherWindow>(UIMsgReceive.instance).msg.menu);
    }
}
