/*
 * xUnit tests of NewFunctionNotice in its two uses: ParseXml with a feature-unlock XML string, and
 * ParseXml with an AchieveParam. A feature notice shows a label and named icons from
 * _NewFunctionAtlas or _ActivityAtlas, with sizes that depend on the feature. An achievement
 * notice shows its name, text and reward, and closes with an iTween once it is claimed or once its
 * own id is reported with showflag 0. Key holds the shown feature name or achievement id.
 */
using System.Collections.Generic;
using AFEngine;
using UnityEngine;
using Xunit;

public class NewFunctionNoticeTests
{
    /// <summary>
    /// Builds one Function entry, with the label in the text attribute of lable and the feature
    /// name in name.
    /// </summary>
    private static string Xml(string label, string name)
    {
        return "<NewFunction><Function><lable text='" + label + "'/><name>" + name + "</name></Function></NewFunction>";
    }

    [Fact]
    public void FeatureNoticeShowsLabelScaledIconAndIconText()
    {
        NewFunctionNotice notice = Scenes.Notice();
        ClickPanelItems items = notice.clickPanelItems;
        // ParseXml returns the notice's own game object.
        Assert.Same(notice.gameObject, notice.ParseXml(Xml("坐骑功能开启", "坐骑")));
        Assert.True(notice.NoticeObj.activeSelf);
        Assert.Equal("坐骑功能开启", items.label.text);
        Assert.Same(notice._NewFunctionAtlas, items.icon.atlas);
        Assert.Equal("Mount", items.icon.spriteName);
        // The mount icon is 84 by 42 with its text at 84 by 28, while the 勋章 icon below is 42 by
        // 84.
        Assert.Equal((84, 42), (items.icon.width, items.icon.height));
        Assert.Equal("Mount_zi", items.iconText.spriteName);
        Assert.Equal((84, 28), (items.iconText.width, items.iconText.height));
        Assert.Equal("坐骑", notice.Key);

        notice.ParseXml(Xml("勋章功能开启", "勋章"));
        Assert.Equal((42, 84), (items.icon.width, items.icon.height));

        notice.ParseXml(Xml("经验副本开启", "经验副本"));
        Assert.Equal(("jyfb", "jyfb_zi"), (items.icon.spriteName, items.iconText.spriteName));

        notice.ParseXml(Xml("在线奖励开启", "在线奖励"));
        // 在线奖励 draws its icon from _ActivityAtlas rather than _NewFunctionAtlas.
        Assert.Same(notice._ActivityAtlas, items.icon.atlas);
        Assert.Equal("zxjl", items.icon.spriteName);

        // An incomplete document changes nothing, so the label and Key keep the last good values.
        notice.ParseXml("<NewFunction><Function>");
        Assert.Equal("在线奖励开启", items.label.text);
        Assert.Equal("在线奖励", notice.Key);
    }

    private static NewFunctionNotice Achievement(int id)
    {
        NewFunctionNotice notice = Scenes.Notice();
        // Each ?/ in mAchieve is dropped when shown (等级达到?/10级?/ is expected as 等级达到10级), and the
        // reward 1003x5 is expected as type 1003 with count 5.
        var param = new AchieveParam { mID = id, mName = "初出茅庐", mAchieve = "等级达到?/10级?/" };
        param.mItem.Add("1003x5");
        notice.ParseXml(param);
        return notice;
    }

    [Fact]
    public void AchievementShowsItsRewardAndClosesOnceClaimed()
    {
        NewFunctionNotice notice = Achievement(7);
        Assert.True(notice.AchieveObj.activeSelf);
        Assert.Equal("初出茅庐", notice.Label1.text);
        Assert.Equal("等级达到10级", notice.Label2.text);
        Assert.Equal("7", notice.Key);
        SevenDayItem reward = Scenes.Child<SevenDayItem>(notice.ItemTran);
        Assert.Equal(1003, reward.TypeID);
        Assert.Equal("5", reward.Num.text);
        // This wait has a bound of 60, and the effect is checked one frame after the texture
        // arrives.
        Assert.True(Host.RunUntil(() => reward.ItemTex.mainTexture != null, 60));
        Host.Frame();
        Assert.True(reward.ItemEffect.gameObject.activeSelf);
        Assert.Equal("lan", reward.ItemEffect.spriteName);

        // Claiming sends ReqAchGift with the id and starts an iTween, and 0.4 of run time later
        // the notice is destroyed.
        notice.ClickButton();
        Assert.Contains("ReqAchGift 7", Global.mInterClient.Requests);
        Assert.NotNull(notice.GetComponent<iTween>());
        Host.Run(0.4f);
        Assert.True(notice == null);
    }

    [Fact]
    public void OnlyItsOwnAchievementNoLongerShownClosesIt()
    {
        NewFunctionNotice notice = Achievement(8);
        // A report for another id, or for this id with showflag 1, starts no close; only id 8 with
        // showflag 0 does.
        MsgDispatch.SendMessage((int)ResultCode.ReqAchieveRet, new Dictionary<object, object> { { "id", 9 }, { "showflag", 0 } });
        MsgDispatch.SendMessage((int)ResultCode.ReqAchieveRet, new Dictionary<object, object> { { "id", 8 }, { "showflag", 1 } });
        Assert.Null(notice.GetComponent<iTween>());
        MsgDispatch.SendMessage((int)ResultCode.ReqAchieveRet, new Dictionary<object, object> { { "id", 8 }, { "showflag", 0 } });
        Assert.NotNull(notice.GetComponent<iTween>());
        Host.Run(0.4f);
        Assert.True(notice == null);
    }
}
