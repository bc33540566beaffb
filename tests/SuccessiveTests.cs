/*
 * Exercises the level-chain panel and its result screen, reading state back from widgets after
 * simulated frames. Active collects a component from each active child. Hidden pooled items are
 * skipped, and the child count check shows they are kept rather than destroyed. Result builds a
 * SuccessiveLevelsResult from a win flag, a next-level flag and a reward count. The result screen
 * fades in after about a second, shows the parts matching that outcome, and counts down. At the
 * end it either requests the next fight or goes back.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SuccessiveTests
{
    /// <summary>
    /// Checks only each child's own activeSelf, not whether the parent chain is active.
    /// </summary>
    private static List<T> Active<T>(Transform parent) where T : Component
    {
        var list = new List<T>();
        foreach (Transform child in parent)
            if (child.gameObject.activeSelf) list.Add(child.GetComponent<T>());
        return list;
    }

    [Fact]
    public void LevelsPanelShowsTheChapterReachedAndSwitchesChaptersReusingItsItems()
    {
        SuccessiveLevelsPanel panel = Scenes.Levels();
        // The loading indicator is on after the first frame and off after the second, once the
        // panel has its data.
        Host.Frame();
        Assert.True(UIMsgReceive.instance.JiaZai.activeSelf);
        Host.Frame();
        Assert.False(UIMsgReceive.instance.JiaZai.activeSelf);
        // Only the third chapter is locked, and the second chapter, the one reached, is selected.
        Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(panel.LevelMenuItem, m => m.lockObj.activeSelf));
        Assert.Equal(new[] { "weixuanzhong", "xuanzhong", "weixuanzhong" }, System.Array.ConvertAll(panel.LevelMenuItem, m => m.bg.spriteName));

        List<SuccessiveLevelItem> items = Active<SuccessiveLevelItem>(panel.leveltransform);
        // The reached chapter has six levels. Level 1 sits lowest at y -590, and level 5 is open
        // while level 4 is cleared.
        Assert.Equal(6, items.Count);
        SuccessiveLevelItem fifth = items.Find(i => i.NumLabel.text == "第5关");
        Assert.Equal(new Vector3(25, 110, 0), fifth.transform.localPosition);
        Assert.Equal(new Vector3(333, 285, 0), items.Find(i => i.NumLabel.text == "第6关").transform.localPosition);
        Assert.Equal(new Vector3(25, -590, 0), items.Find(i => i.NumLabel.text == "第1关").transform.localPosition);
        Assert.Equal("可挑战", fifth.StateLabel.text);
        Assert.Equal("已通关", items.Find(i => i.NumLabel.text == "第4关").StateLabel.text);
        Assert.Equal("鹰王", panel.SuccessiveBoosInfoFun.NameLabel.text);
        Assert.Equal("未击败", panel.SuccessiveBoosInfoFun.StateLabel.text);

        // The clicked chapter is highlighted at once, and its eight levels appear one frame later.
        Host.Click(panel.LevelMenuItem[0].gameObject);
        Assert.Equal("xuanzhong", panel.LevelMenuItem[0].bg.spriteName);
        Host.Frame();
        Assert.Equal(8, Active<SuccessiveLevelItem>(panel.leveltransform).Count);
        Assert.Equal("龙将", panel.SuccessiveBoosInfoFun.NameLabel.text);
        Assert.Equal("已击败", panel.SuccessiveBoosInfoFun.StateLabel.text);

        Host.Click(panel.LevelMenuItem[1].gameObject);
        Host.Frame();
        // Going back to six levels leaves eight children, so two items are deactivated and kept
        // for reuse.
        Assert.Equal(6, Active<SuccessiveLevelItem>(panel.leveltransform).Count);
        Assert.Equal(8, panel.leveltransform.childCount);

        // The third chapter is locked, so clicking it selects nothing and the list stays at six.
        Host.Click(panel.LevelMenuItem[2].gameObject);
        Host.Frame();
        Assert.Equal("weixuanzhong", panel.LevelMenuItem[2].bg.spriteName);
        Assert.Equal(6, Active<SuccessiveLevelItem>(panel.leveltransform).Count);

        Host.Click(panel.RuleButton.gameObject);
        Host.Frame();
        HelpPanel help = UIMsgReceive.instance.HelpPanel;
        Assert.True(help.gameObject.activeSelf);
        Assert.Equal("勇闯天关规则", help.TitleLabel.text);
        Assert.StartsWith("每日可挑战关卡", help.TextLabel.text);
    }

    /// <summary>
    /// CurrentLevelsId is always 205, and NextLevelsId is 206 only when next is 1, otherwise -1.
    /// Each reward is item 1003, with counts 1, 2, 3 and so on.
    /// </summary>
    private static SuccessiveLevelsResult Result(int win, int next, int rewards)
    {
        var result = new SuccessiveLevelsResult { IsWin = win, NextCanChallenge = next, CountDowm = 3, CurrentLevelsId = 205, NextLevelsId = next == 1 ? 206 : -1 };
        for (int i = 0; i < rewards; i++) result.RewardInfos.Add(new SuccessiveRewardInfo { Id = 1003, Num = i + 1 });
        return result;
    }

    [Fact]
    public void ResultShowsThePartsOfAWinOrALossAndItsRewardsAfterASecond()
    {
        // Each case is win, next, and which of Win, WinNext, WinNoNext and Fail are active. A win
        // with a next level shows Win and WinNext, a win without one shows Win and WinNoNext, and
        // a loss shows only Fail.
        var cases = new[] { (1, 1, new[] { true, true, false, false }), (1, 0, new[] { true, false, true, false }), (0, 0, new[] { false, false, false, true }) };
        foreach (var (win, next, shown) in cases)
        {
            SuccessiveResult screen = Scenes.Result();
            screen.SetDate(Result(win, next, 2));
            Assert.Equal(shown, new[] { screen.Win, screen.WinNext, screen.WinNoNext, screen.Fail }.Select(t => t.gameObject.activeInHierarchy));
            // The panel starts fully transparent. By 1.1 it is opaque and the rewards are shown.
            Assert.Equal(0f, screen.GetComponent<UIPanel>().alpha);
            Host.Run(1.1f);
            Assert.Equal(1f, screen.GetComponent<UIPanel>().alpha);
            Assert.Equal(2, Active<RewardItem>(screen.ItemTran).Count);
            // A win shows the forward countdown label and a loss shows the back countdown label.
            Assert.Equal(win == 1, screen.CountLabel.gameObject.activeSelf);
            Assert.Equal(win == 0, screen.BackCountLable.gameObject.activeSelf);
            SuccessiveAnimTexture[] anims = { screen.Anim1, screen.Anim2, screen.Anim3 };
            // On a win all three animations are active and textured. The third one's texture
            // changes within 0.15, which shows it is cycling frames.
            Assert.All(anims, a => Assert.Equal(win == 1, a.gameObject.activeInHierarchy && a.Texture.mainTexture != null));
            Texture particles = screen.Anim3.Texture.mainTexture;
            Host.Run(0.15f);
            Assert.Equal(win == 1, particles != screen.Anim3.Texture.mainTexture);
        }
    }

    [Fact]
    public void ManyRewardsSplitIntoTwoSmallerRows()
    {
        SuccessiveResult screen = Scenes.Result();
        screen.SetDate(Result(1, 1, 25));
        Host.Run(1.2f);
        UIGrid grid = screen.ItemTran.GetComponent<UIGrid>();
        // With 25 rewards the grid holds 13 per row at 0.65 scale. The fourteenth item, index 13,
        // therefore starts the second row at y -130.
        Assert.Equal(13, grid.maxPerLine);
        Assert.Equal(new Vector3(0.65f, 0.65f, 1f), screen.ItemTran.localScale);
        List<RewardItem> rewards = Active<RewardItem>(screen.ItemTran);
        Assert.Equal(25, rewards.Count);
        Assert.Equal(-130f, rewards[13].transform.localPosition.y);
    }

    [Fact]
    public void CountdownFightsTheNextLevelOrGoesBackAndTheButtonsCloseTheScreen()
    {
        SuccessiveResult screen = Scenes.Result();
        screen.SetDate(Result(1, 1, 1));
        Host.Run(1.1f);
        // CountDowm is 3, so 1.1 after SetDate the label reads (2s).
        Assert.Equal("(2s)", screen.CountLabel.text);
        Host.Run(3f);
        // Unity's overloaded equality makes a destroyed component compare equal to null.
        Assert.True(screen == null);
        // When the countdown ends after a win with a next level, the screen requests the fight for
        // NextLevelsId 206.
        Assert.Equal(new List<string> { "ReqSuccessiveLevelsFight 206" }, Global.mInterClient.Requests);

        screen = Scenes.Result();
        screen.SetDate(Result(1, 0, 1));
        Host.Run(4.1f);
        Assert.True(screen == null);
        // Without a next level, the countdown ends in a back request instead.
        Assert.Equal(new List<string> { "ReqSuccessiveLevelsBack" }, Global.mInterClient.Requests);

        screen = Scenes.Result();
        screen.SetDate(Result(0, 0, 1));
        // AgainClick after a loss retries the current level, 205.
        screen.AgainClick(null);
        Host.Frame();
        Assert.True(screen == null);
        Assert.Equal(new List<string> { "ReqSuccessiveLevelsFight 205" }, Global.mInterClient.Requests);

        screen = Scenes.Result();
        screen.SetDate(Result(1, 0, 1));
        // NextClick with no next level shows the all-done alert and goes back.
        screen.NextClick(null);
        Host.Frame();
        Assert.True(screen == null);
        Assert.Equal("已完成所有关卡！", UIMsgReceive.instance.AlertLabel.text);
        Assert.Equal(new List<string> { "ReqSuccessiveLevelsBack" }, Global.mInterClient.Requests);
    }
}
