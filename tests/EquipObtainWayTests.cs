/*
 * xUnit tests of EquipObtainWayPanel as opened by Scenes.EquipObtainWay with a kind title. For
 * 装备获取 the panel shows an item strip and a row grid, and a row click moves the player and destroys
 * the panel without sending message 20480. For another kind, such as 元神, it shows star items
 * instead, and closing through OpenCloseWindow_Event sends 20480 once. SdkTests.Listen collects
 * each 20480 payload, and two frames run before any layout is checked.
 */
using System.Collections.Generic;
using InterSource;
using UnityEngine;
using Xunit;

public class EquipObtainWayTests
{
    /// <summary>
    /// Gathers the T on each direct child in transform order, which the index-based position and
    /// label asserts rely on.
    /// </summary>
    private static List<T> Children<T>(Component parent) where T : Component
    {
        var list = new List<T>();
        foreach (Transform child in parent.transform) list.Add(child.GetComponent<T>());
        return list;
    }

    [Fact]
    public void EquipmentWaysShowItemsAndRowsAndARowClickFliesWithoutTheClosingMessage()
    {
        EquipObtainWayPanel panel = Scenes.EquipObtainWay("装备获取");
        List<object> closings = SdkTests.Listen(20480);
        Host.Frame();
        Host.Frame();
        List<EquipObtainWayItem> items = Children<EquipObtainWayItem>(panel.itemPanel);
        Assert.Equal(3, items.Count);
        // Items sit 305 apart on x (-504, -199, 106), and only the last has its arrow hidden.
        Assert.Equal(new[] { -504f, -199f, 106f }, items.ConvertAll(i => i.transform.localPosition.x));
        Assert.Equal(38f, items[2].transform.localPosition.y);
        Assert.Equal(new[] { true, true, false }, items.ConvertAll(i => i.spriteArrow.activeSelf));
        Assert.Equal("屠龙刀", items[2].labelUp.text);
        Assert.Equal("Lv.50", items[2].labelDown.text);
        // The last item's name runs from orange (green channel 128/255) at the top to yellow at
        // the bottom, and its level label uses the same orange.
        Assert.Equal(new Color(1f, 128 / 255f, 0f), items[2].labelUp.gradientTop);
        Assert.Equal(new Color(1f, 1f, 0f), items[2].labelUp.gradientBottom);
        Assert.Equal(new Color(1f, 128 / 255f, 0f), items[2].labelDown.color);
        Assert.True(Host.RunUntil(() => items[2].icon.mainTexture != null, 10));
        Assert.Equal("huang", items[2].effect.spriteName);
        // While items are shown, the star grid stays hidden.
        Assert.False(panel.starItemGrid.gameObject.activeSelf);
        Assert.True(panel.itemPanel.gameObject.activeSelf);

        List<EquipObtainWayRow> rows = Children<EquipObtainWayRow>(panel.rowGrid);
        Assert.Equal(new[] { "击杀魔王", "挑战精英" }, rows.ConvertAll(r => r.labelLeft.text));
        Assert.Equal("Lv.40", rows[1].labelMid.text);
        // The second row sits at y -60.
        Assert.Equal(-60f, rows[1].transform.localPosition.y);
        Assert.Equal("装备获取", AfMenuController.Instance.title.text);
        Assert.Equal("装备获取途径", panel.downTitle.text);
        Assert.True(panel.downTitle.gameObject.activeSelf);

        // Clicking the first row destroys the panel, checked with == null as for any destroyed
        // Unity object, sends no 20480 message and moves the player to map m1.
        Host.Click(rows[0].gameObject);
        Host.Frame();
        Assert.True(panel == null);
        Assert.Empty(closings);
        Assert.Equal("m1", Global.mInterClient.mMap.mMap_ID);
    }

    [Fact]
    public void OtherWaysShowTitleAndStarsAndClosingSendsTheClosingMessage()
    {
        EquipObtainWayPanel panel = Scenes.EquipObtainWay("元神");
        List<object> closings = SdkTests.Listen(20480);
        Host.Frame();
        Host.Frame();
        // For this kind the item strip and both upper-title objects are hidden.
        Assert.False(panel.itemPanel.gameObject.activeSelf);
        Assert.False(panel.upTitle.activeSelf);
        Assert.False(panel.upTitleBg.activeSelf);
        List<EquipObtainWayStarItem> stars = Children<EquipObtainWayStarItem>(panel.starItemGrid);
        Assert.Equal("元神碎片", stars[0].labelName.text);
        Assert.Equal("ys1", stars[0].spritePicture.spriteName);
        // The first star item shows three xingL then two xingH sprites, and the second shows only
        // xingL.
        Assert.Equal(new[] { "xingL", "xingL", "xingL", "xingH", "xingH" }, stars[0].starList.ConvertAll(s => s.spriteName));
        Assert.All(stars[1].starList, s => Assert.Equal("xingL", s.spriteName));
        // The second star item sits at x 200.
        Assert.Equal(200f, stars[1].transform.localPosition.x);
        Assert.Equal("元神", AfMenuController.Instance.title.text);
        Assert.Equal("元神获取途径", panel.downTitle.text);
        Assert.Equal("降妖除魔", Children<EquipObtainWayRow>(panel.rowGrid)[0].labelLeft.text);

        // Closing through uiToui leaves the map at v001 and, unlike a row click, sends exactly one
        // 20480 message.
        UIMsgReceive.instance.uiToui(new Msgparam((int)EventTypes.OpenCloseWindow_Event, 0));
        Host.Frame();
        Assert.True(panel == null);
        Assert.Single(closings);
        Assert.Equal("v001", Global.mInterClient.mMap.mMap_ID);
    }
}
