/*
 * Drives the Recieve bridge through scene loads and simulated frames. Each test checks three
 * things: what the bridge writes into the SDK key/value store, which AFSDK calls are recorded, and
 * what MsgDispatch delivers. Every test starts from Scenes.MainScene and waits with Host.RunUntil
 * or Host.Run instead of expecting results at once. LoggedIn returns only after login has produced
 * a uid and the update check has set SupportClass.Prompt, the state the first test shows start-up
 * reaching. DisplayMap.mTarget and AFSDK.Calls are static and shared, and the test that sets
 * mTarget puts it back to null.
 */
using System.Collections.Generic;
using AFEngine;
using com.brivania.library;
using UnityEngine;
using Xunit;

public class SdkTests
{
    /// <summary>
    /// Returns a list that MsgDispatch fills with each payload posted under id. Assertions made
    /// after running frames therefore see everything delivered since this call.
    /// </summary>
    internal static List<object> Listen(int id)
    {
        var received = new List<object>();
        MsgDispatch.AddListener(id, p => received.Add(p));
        return received;
    }

    /// <summary>
    /// Finds the bridge by object name on every call, so after a scene reload it returns the new
    /// instance rather than a stale one.
    /// </summary>
    private static Recieve Bridge() { return GameObject.Find("unity3d").GetComponent<Recieve>(); }

    /// <summary>
    /// Fails the test unless both the uid and the prompt appear within the limit of 30.
    /// </summary>
    private static Recieve LoggedIn()
    {
        Scenes.MainScene();
        Assert.True(Host.RunUntil(() => Bridge().uid != string.Empty && SupportClass.Prompt != null, 30));
        return Bridge();
    }

    [Fact]
    public void StartFindsTheBestAddressLogsInEntersTheGameAndChecksForUpdates()
    {
        Scenes.MainScene();
        List<object> entered = Listen(5635);
        // Seeds a client URL on another host. The test can then check that only its host and port
        // are replaced and the /pay path is kept.
        Recieve.SetSDKValue("Client_Url", "http://old-host/pay");
        // A remembered best address on a closed loopback port cannot answer, so start-up has to
        // pick another address.
        PlayerPrefs.SetString("the_best_ip", "127.0.0.1");
        PlayerPrefs.SetString("the_best_port", TryAllUrlsTests.ClosedPort());
        Assert.True(Host.RunUntil(() => SupportClass.Prompt != null && PlayerPrefs.GetString("the_best_ip") != string.Empty, 30));
        var server = new System.Uri(ResourceServer.Address);
        Assert.Equal(server.Port.ToString(), PlayerPrefs.GetString("the_best_port"));
        Assert.Equal("http://127.0.0.1:" + server.Port + "/pay", Recieve.GetSDKValue("Client_Url"));
        // Exactly these three calls, in this order, are expected before anything else.
        Assert.Equal(new[] { "globalInit", "AF_Init", "AF_Login" }, AFSDK.Calls);
        Assert.Equal("player001", Bridge().uid);
        // The payload posted under 5635 is a string dictionary, and its last one carries the
        // logged-in uid.
        Assert.Equal("player001", ((Dictionary<string, string>)entered[entered.Count - 1])["uid"]);
        Assert.Equal("1.0.4 http://127.0.0.1:" + server.Port + "/download/game-official.apk 新增挑战关卡", SupportClass.Prompt);

        // On a reload with From_Id set to 9, login still happens, but after the extra half second
        // the prompt is expected to stay null.
        Scenes.MainScene();
        Recieve.SetSDKValue("From_Id", "9");
        Host.RunUntil(() => Bridge().uid != string.Empty, 30);
        Host.Run(0.5f);
        Assert.Null(SupportClass.Prompt);
    }

    [Fact]
    public void LoginsSwitchingSessionsQuitAndFocusReachTheSdk()
    {
        Recieve sdk = LoggedIn();
        List<object> back = Listen(5632);
        // Each login helper records its own name under MSDK_LOGIN_TYPE.
        sdk.QQ_Login();
        Assert.Equal("QQ_Login", Recieve.GetSDKValue("MSDK_LOGIN_TYPE"));
        sdk.WeiXin_Login();
        Assert.Equal("WeiXin_Login", Recieve.GetSDKValue("MSDK_LOGIN_TYPE"));
        sdk.OpenAccountsManager();
        Assert.Contains("AF_EnterUserCenter", AFSDK.Calls);
        Host.Frame();

        // SwitchAccount clears uid at once. With no map target set, it posts nothing under 5632,
        // and the login panel is inactive one frame later.
        sdk.SwitchAccount();
        Assert.Equal(string.Empty, sdk.uid);
        Host.Frame();
        Assert.False(UIMsgReceive.instance.LoginPanel.activeSelf);
        Assert.Empty(back);

        // isSessionValid answers through message 5632 one frame later, with false here.
        sdk.isSessionValid();
        Host.Frame();
        Assert.Equal(new object[] { false }, back);

        // With a player on the map, SwitchAccount posts under 5632 twice: the first post arrives
        // within 0.1 of run time and the second by 0.3.
        DisplayMap.mTarget = new DisplayObjectPlayer();
        sdk.SwitchAccount();
        Host.Run(0.1f);
        Assert.Single(back);
        Host.Run(0.2f);
        Assert.Equal(2, back.Count);

        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.Contains("AF_QuitDialog", AFSDK.Calls);

        // Clearing the calls isolates what focus triggers. AF_SwitchAccount must not appear within
        // 2.4 but must appear by 2.6.
        AFSDK.Calls.Clear();
        Host.Focus(true);
        Host.Run(2.4f);
        Assert.Empty(AFSDK.Calls);
        Host.Run(0.2f);
        Assert.Equal(new[] { "AF_SwitchAccount" }, AFSDK.Calls);
        // Restores the shared static so later tests start with no map target.
        DisplayMap.mTarget = null;
    }

    [Fact]
    public void ChargeCoinPostsTheOrderAndPaysWithItsIdOrAlerts()
    {
        Recieve sdk = LoggedIn();
        // Turns the loading indicator on so the test can see the charge path hide it again.
        UIMsgReceive.instance.JiaZai.SetActive(true);
        // The override value 6 replaces the requested 60, so both money and coin number are stored
        // as 6.
        Recieve.SetSDKValue("Test_Game_Charge_CoinNum", "6");
        sdk.ChargeCoin(60);
        Assert.Equal("6", Recieve.GetSDKValue("Game_Charge_Money"));
        Assert.Equal("6", Recieve.GetSDKValue("Game_Charge_CoinNum"));
        Assert.True(Host.RunUntil(() => AFSDK.Calls.Exists(c => c.StartsWith("AF_Charge")), 10));
        // The charge call carries an order string that begins 1-10086-6-; the rest of it is not
        // checked.
        Assert.Contains("AF_Charge 1-10086-6-", string.Join(",", AFSDK.Calls));
        Assert.False(UIMsgReceive.instance.JiaZai.activeSelf);
        // One frame after paying, the order id and money keys are cleared.
        Host.Frame();
        Assert.Equal(string.Empty, Recieve.GetSDKValue("Game_Charge_Cpid"));
        Assert.Equal(string.Empty, Recieve.GetSDKValue("Game_Charge_Money"));

        // Without the override and after an account switch, the charge is expected to show an
        // alert, hide the loader and record no second AF_Charge.
        Recieve.SetSDKValue("Test_Game_Charge_CoinNum", string.Empty);
        sdk.SwitchAccount();
        UIMsgReceive.instance.JiaZai.SetActive(true);
        sdk.ChargeCoin(60);
        Host.Run(0.3f);
        Assert.Equal("充值暂时不可用，请稍后再试。", UIMsgReceive.instance.AlertLabel.text);
        Assert.False(UIMsgReceive.instance.JiaZai.activeSelf);
        Assert.Single(AFSDK.Calls.FindAll(c => c.StartsWith("AF_Charge")));
    }

    [Fact]
    public void RoleReportsHandTheCharactersValuesToTheSdk()
    {
        Recieve sdk = LoggedIn();
        // The job and gender enum values come out as display names. The other expected values are
        // fixture data about the character and zone.
        sdk.OnRoleCreate("新角色", (int)JOB.FASHI, (int)GENDER.FEMALE);
        Assert.Equal(("新角色", "法师", "女", "1700000000", "-1", "一区"), (Recieve.GetSDKValue("Game_Role_Name"), Recieve.GetSDKValue("Game_Role_Job"),
            Recieve.GetSDKValue("Game_Role_Sex"), Recieve.GetSDKValue("Game_Role_Create_Time"), Recieve.GetSDKValue("Game_Role_Previous_Level_Time"), Recieve.GetSDKValue("Game_Server_Name")));
        // Unknown job and gender values, both 9 here, fall back to 无.
        sdk.OnRoleCreate("x", 9, 9);
        Assert.Equal(("无", "无"), (Recieve.GetSDKValue("Game_Role_Job"), Recieve.GetSDKValue("Game_Role_Sex")));

        sdk.OnEnterGame();
        Assert.Equal(("逍遥子", "战士", "男", "45", "1", "880", "青云门", "1700360000"), (Recieve.GetSDKValue("Game_Role_Name"), Recieve.GetSDKValue("Game_Role_Job"),
            Recieve.GetSDKValue("Game_Role_Sex"), Recieve.GetSDKValue("Game_Role_Level"), Recieve.GetSDKValue("Game_Role_Vip_Level"), Recieve.GetSDKValue("Game_Role_Money"),
            Recieve.GetSDKValue("Game_Role_Guild_Name"), Recieve.GetSDKValue("Game_Role_Previous_Level_Time")));
        // Zeroing VIP shows that OnRoleLevelUp reads the character's current value, not the one
        // stored by OnEnterGame.
        Global.mInterClient.mMainCharacter.mVip = 0;
        sdk.OnRoleLevelUp();
        Assert.Equal("0", Recieve.GetSDKValue("Game_Role_Vip_Level"));
        sdk.OnChoosedServer();
        sdk.ExchangeGiftCode("GIFT2026");
        Assert.Equal("GIFT2026", Recieve.GetSDKValue("Game_Exchange_Gift_Code"));
        sdk.FreshVcoin();
        Assert.Equal("official", sdk.getChannel());
        // GetRange(3, 7) skips the three start-up calls seen in the first test and expects one
        // call per report, in order.
        Assert.Equal(new[] { "AF_OnRoleCreate", "AF_OnRoleCreate", "AF_OnEnterGame", "AF_OnRoleLevelUp", "AF_OnChoosedServer", "AF_ExchangeGiftCode", "AF_FreshVcoin" },
            AFSDK.Calls.GetRange(3, 7));
    }

    [Fact]
    public void DeviceCallsReachTheDeviceAndItsAnswersComeBack()
    {
        Scenes.MainScene();
        Assert.Equal("1.0.3", SDKApi.getVersion());
        Assert.Equal(0.85f, SDKApi.getBatteryPercent());
        SDKApi.setNotifyEnabled(true);
        Assert.True(SupportClass.NotifyEnabled);
        SDKApi.addNotifyAt(20, 5, "活动", "即将开始");
        SDKApi.addNotifyAfter("体力", "已回满", 30);
        // Notifications are recorded as text: "at HH:MM" for a clock time and "after N" for a
        // delay.
        Assert.Equal(new[] { "at 20:05 活动 即将开始", "after 30 体力 已回满" }, SupportClass.Notifications);
        // Clearing one-time notifications removes the delay-based entry and keeps the clock-time
        // one.
        SDKApi.clearOnceTimeNotify();
        SDKApi.showAllNotify();
        Assert.Equal(new[] { "at 20:05 活动 即将开始" }, SupportClass.Notifications);
        SDKApi.U3D_SendToAndroid("moveTaskToBack", true);
        // Calls[^1] is the last call the current activity recorded; the bool argument is written
        // as True.
        Assert.Equal("moveTaskToBack True", com.unity3d.player.UnityPlayer.currentActivity.Calls[^1]);
    }
}
