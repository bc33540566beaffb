/*
 * xUnit tests of the NewMedal upgrade panel, opened by Scenes.Medal with a kind and given one
 * frame. The 披风 slot is mItems[-76] and the 魂珠 slot is mItems[-74]. Each upgrade click changes the
 * slot's type id and redraws the cost label as owned essence over required essence, green when
 * there is enough and red when short. Reopening through Scenes.Open reuses the same panel for
 * another kind.
 */
using InterMsg;
using UnityEngine;
using Xunit;

public class NewMedalTests
{
    /// <summary>
    /// Opens the panel for the given kind and runs one frame before any label is read.
    /// </summary>
    private static NewMedal Open(string kind)
    {
        NewMedal medal = Scenes.Medal(kind);
        Host.Frame();
        return medal;
    }

    [Fact]
    public void CloakShowsItsFirstTierUpgradesWithEnoughEssenceAndReachesTheMaxPanel()
    {
        NewMedal medal = Open("披风");
        Assert.Equal("一阶披风", medal.nowName.text);
        Assert.Equal("$200", medal.nowPower.text);
        Assert.Equal("[ff0000]攻击10\n[00ff00]防御5", medal.nowFirstAttr.text);
        Assert.Equal("二阶披风", medal.updateName.text);
        Assert.Equal("[u]购买披风结晶[/u]", medal.goumaitujing.text);
        // 100 essence owned against 30 needed, so the amount is green.
        Assert.Equal("[FFD800FF]消耗披风精华 : [-][00ff00]100[-]/30", medal.consumeMaterialLable.text);
        Assert.False(medal.attributeShow.activeSelf);

        // Upgrading sets slot -76 to type 5301 and spends 30: 100 - 30 = 70 left against the next
        // tier's 50, and the success effect shows at (150, 25, 0).
        medal.OnUpdateClick();
        Host.Frame();
        Assert.Equal(5301, Global.mInterClient.mMainCharacter.mItems[-76].mTypeID);
        Assert.True(medal.attributeShow.activeSelf);
        Assert.Equal("一阶披风", medal.nowName.text);
        Assert.Equal("二阶披风", medal.updateName.text);
        Assert.Equal("[FFD800FF]消耗披风精华 : [-][00ff00]70[-]/50", medal.consumeMaterialLable.text);
        Assert.True(UIMsgReceive.instance.SucceedEffect.activeSelf);
        Assert.Equal(new Vector3(150, 25, 0), UIMsgReceive.instance.SucceedEffect.transform.localPosition);

        // With type 5303 in the slot, OnKaiTongClick switches to the max panel and hides the cost
        // label.
        Global.mInterClient.mMainCharacter.mItems[-76] = new InterItem { mTypeID = 5303 };
        medal.OnKaiTongClick();
        Host.Frame();
        Assert.True(medal.maxShow.activeSelf);
        Assert.False(medal.upgradeShow.activeSelf);
        Assert.False(medal.consumeMaterialLable.gameObject.activeSelf);

        // Opening 角色/魂珠 reuses the same NewMedal and brings back the upgrade panel and cost.
        Scenes.Open("角色", "魂珠", null);
        Host.Frame();
        Assert.Same(medal, Scenes.Child<NewMedal>(UIMsgReceive.instance));
        Assert.Equal("一阶魂珠", medal.nowName.text);
        Assert.True(medal.upgradeShow.activeSelf);
        Assert.False(medal.maxShow.activeSelf);
        Assert.True(medal.consumeMaterialLable.gameObject.activeSelf);

        // GoToMall selects mall page 0 and sends VcoinShopList 0 0.
        medal.GoToMall();
        Assert.Equal(0, Mall.CurPage);
        Assert.Contains("VcoinShopList 0 0", Global.mInterClient.Requests);
    }

    [Fact]
    public void TooLittleEssenceShowsRedAndAlertsInsteadOfUpgrading()
    {
        NewMedal medal = Open("魂珠");
        Assert.Equal("一阶魂珠", medal.nowName.text);
        medal.OnUpdateClick();
        Host.Frame();
        Assert.Equal(5401, Global.mInterClient.mMainCharacter.mItems[-74].mTypeID);
        // Only 10 essence is left against 50 needed, so the amount is red.
        Assert.Equal("[FFD800FF]消耗魂珠精华 : [-][ff0000]10[-]/50", medal.consumeMaterialLable.text);

        // A second click only alerts 魂珠精华不足, and the slot stays at type 5401.
        medal.OnUpdateClick();
        Host.Frame();
        Assert.Equal("魂珠精华不足", UIMsgReceive.instance.AlertLabel.text);
        Assert.Equal(5401, Global.mInterClient.mMainCharacter.mItems[-74].mTypeID);
        Assert.Equal("二阶魂珠", medal.updateName.text);
    }
}
