/*
 * xUnit tests that build the main scene with Scenes.MainScene and then drive it through Host.
 * Host.Frame advances one step, Host.Click clicks a widget, and Host.RunUntil is asserted true
 * once its condition is met within a bound of 10. The tests cover the reward slot and tier icon,
 * which load their icons asynchronously, and the on-disk cache kept by Global.netload. They also
 * check how UIMsgReceive.uiToui opens windows, closes them and forwards other message ids to
 * MsgDispatch listeners. Many results show only after a later frame, so the order of calls
 * matters.
 */
using System.Collections.Generic;
using System.IO;
using AFEngine;
using InterSource;
using UnityEngine;
using Xunit;

public class CoreTests
{
    /// <summary>
    /// Hides the slot's frame and runs one frame before handing the slot back, so the caller's next
    /// call starts with the frame off; the tests later expect the frame on while the item tip is
    /// open and off again after it closes.
    /// </summary>
    private static T Slot<T>(T slot, GameObject frame) where T : Component
    {
        frame.SetActive(false);
        Host.Frame();
        return slot;
    }

    [Fact]
    public void RewardSlotShowsIconCountAndEffectAndOpensTheTipOnceTheIconIsThere()
    {
        UIMsgReceive root = Scenes.MainScene();
        ZXJLItem slot = Scenes.Widget<ZXJLItem>();
        Slot(slot, slot.frame).Init(1001, 12345);
        // A click while the icon is still loading must not open the item tip.
        Host.Click(slot.gameObject);
        Assert.False(root.itemTipPanel.gameObject.activeSelf);

        // Only after the icon texture arrives are the count (12345 expected as 1.2万), the width of
        // 64, the hidden loading marker and the huang effect checked.
        Assert.True(Host.RunUntil(() => slot.itemTexture.mainTexture != null, 10));
        Assert.Equal("1.2万", slot.countLable.text);
        Assert.Equal(64, slot.itemTexture.width);
        Assert.False(slot.loading.activeSelf);
        Assert.Equal("huang", slot.ItemEffect.spriteName);

        // With the icon present, the same click opens the tip for item 1001.
        Host.Click(slot.gameObject);
        Assert.True(root.itemTipPanel.gameObject.activeSelf);
        Assert.Equal("屠龙刀", root.itemTipPanel.NameLabel.text);
        Assert.Contains("攻击+120", root.itemTipPanel.AttrLabel.text);
        Assert.True(slot.frame.activeSelf);
        root.itemTipPanel.OnClose();
        Assert.False(slot.frame.activeSelf);
    }

    [Fact]
    public void TierIconNeedsItsDescriptionAndShowsItsQualityEffect()
    {
        UIMsgReceive root = Scenes.MainScene();
        ShenLuItem tier = Scenes.Widget<ShenLuItem>();
        Slot(tier, tier.frame);
        // Without the item's description, Init throws KeyNotFoundException.
        Assert.Throws<KeyNotFoundException>(() => tier.Init(5302));

        // GetItemDesp only sends the request: mItemDesp2 is still empty right after the call, and
        // Init succeeds after one frame.
        Global.mInterClient.GetItemDesp(5302, string.Empty);
        Assert.Empty(Global.mInterClient.mItemDesp2);
        Host.Frame();
        tier.Init(5302);
        // The loading marker stays on until the icon arrives.
        Assert.True(tier.loading.activeSelf);
        Assert.True(Host.RunUntil(() => !tier.loading.activeSelf, 10));
        Assert.Equal(64, tier.itemTexture.height);
        Assert.Equal("fen", tier.ItemEffect.spriteName);
        Assert.True(tier.ItemEffect.gameObject.activeSelf);

        Host.Click(tier.gameObject);
        Assert.Equal("二阶披风", root.itemTipPanel.NameLabel.text);
        Assert.True(tier.frame.activeSelf);
    }

    [Fact]
    public void NetLoadKeepsACopyInTheCacheAndGivesNullForAMissingFile()
    {
        Scenes.MainScene();
        var got = new Dictionary<string, object>();
        // One file that exists and one that does not; both callbacks must fire before the count
        // reaches 2.
        Global.netload.LoadData("data/i/2002.png", (bytes, p) => got["icon"] = bytes, null);
        Global.netload.LoadData("data/i/9999.png", (bytes, p) => got["missing"] = bytes, null);
        Assert.True(Host.RunUntil(() => got.Count == 2, 10));
        Assert.Null(got["missing"]);
        // The downloaded bytes are kept under SavePath/cache1/ followed by the same relative path.
        string copy = StaticData.SavePath + "/cache1/data/i/2002.png";
        Assert.Equal((byte[])got["icon"], File.ReadAllBytes(copy));

        // Overwriting the cached copy with three bytes shows that the next load is answered from
        // the cache.
        File.WriteAllBytes(copy, new byte[] { 1, 2, 3 });
        Global.netload.LoadData("data/i/2002.png", (bytes, p) => got["again"] = bytes, "param");
        Assert.True(Host.RunUntil(() => got.ContainsKey("again"), 10));
        Assert.Equal(new byte[] { 1, 2, 3 }, (byte[])got["again"]);
    }

    /// <summary>
    /// Records Init and Requestor calls in order, so the test can check that Init gets the
    /// message's param before Requestor gets the message.
    /// </summary>
    public class RecordingWindow : CustomBehavior
    {
        public List<string> calls = new List<string>();
        public override void Init(object param) { calls.Add("Init " + param); }
        public override void Requestor(FullShieldWindowMsg msg) { calls.Add("Requestor " + msg.menu); }
    }

    [Fact]
    public void UiTouiOpensAndClosesWindowsAndPassesOtherMessagesOn()
    {
        UIMsgReceive root = Scenes.MainScene();
        Host.RegisterPrefab("FullShieldWindow/测试", Host.Prefab<RecordingWindow>().gameObject);
        // A FullShieldWindow message for menu 测试 with param 7 creates the prefab registered as
        // FullShieldWindow/测试 under root.
        root.uiToui(new Msgparam((int)EventTypes.SomeOneToFullShieldWindow_Event, 0, new FullShieldWindowMsg("测试", null, 7)));
        RecordingWindow window = Scenes.Child<RecordingWindow>(root);
        Assert.Equal(new[] { "Init 7", "Requestor 测试" }, window.calls);

        // OpenCloseWindow_Event destroys the open window by the next frame; the check uses == null
        // because a destroyed Unity object compares equal to null.
        root.uiToui(new Msgparam((int)EventTypes.OpenCloseWindow_Event, 0));
        Host.Frame();
        Assert.True(window == null);

        object received = null;
        MsgHandler listener = p => received = p;
        // Any other id, here 20480, goes on to MsgDispatch listeners with its payload; the
        // listener is removed before the assert so it stays registered even if the test fails.
        MsgDispatch.AddListener(20480, listener);
        root.uiToui(new Msgparam(20480, 0, "closed"));
        MsgDispatch.RemoveListener(20480, listener);
        Assert.Equal("closed", received);
    }
}
