/*
 * One step of the equipment source chain. It parses an underscore-separated record into two
 * colored labels and an inherited reward icon. It can also hide its trailing arrow or join a
 * scroll view.
 */
using System;
using UnityEngine;
using InterSource;

/// <summary>
/// 装备获取界面 上面部分的Item
/// </summary>
public class EquipObtainWayItem : RewardItem
{
    public UILabel labelUp;
    public UILabel labelDown;
    public GameObject spriteArrow;

    public UIDragScrollView dragView;


    public void Init(string content)
    {
        // Expects name_typeId_level_topColor_bottomColor. The split drops empty fields, so a
        // missing field shifts the fields after it.
        string[] contents = content.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
        //文字相关
        String name = contents[0];
        String typeId = contents[1];
        String lvStr = contents[2];
        String upColorStr = contents[3];
        String downColorStr = contents[4];

        ShowUpAndDownLabel(name, lvStr, upColorStr, downColorStr);
        HandleTypeId(typeId);
    }

    public void HideArrow()
    {
        spriteArrow.SetActive(false);
    }

    public void SetDragView(UIScrollView view)
    {
        dragView.scrollView = view;
    }

    private void ShowUpAndDownLabel(String name, String lvStr, string upColorStr, string downColorStr)
    {
        labelUp.text = name;
        labelDown.text = lvStr;
        Color upColor = AnalyzeColor(upColorStr);
        Color downColor = AnalyzeColor(downColorStr);
        // The upper label gets a vertical gradient from the first color to the second; the lower
        // label uses the first color only.
        labelUp.gradientTop = upColor;
        labelUp.gradientBottom = downColor;
        labelDown.color = upColor;
    }

    private Color AnalyzeColor(string colorStr)
    {
        // Skips one leading character, then reads red digits, 'G', green digits, 'B', blue digits.
        // For example, "R255G128B0" gives blue "0", green "128" and red "255", which makes (1,
        // 0.502, 0).
        string[] rgbArray = colorStr.Split(new char[] { 'B' }, StringSplitOptions.RemoveEmptyEntries);
        String bStr = rgbArray[1];
        string[] rgArray = rgbArray[0].Split(new char[] { 'G' }, StringSplitOptions.RemoveEmptyEntries);
        String gStr = rgArray[1];
        String rStr = rgArray[0].Substring(1);
        return new Color(float.Parse(rStr) / 255f, float.Parse(gStr) / 255f, float.Parse(bStr) / 255f);
    }

    private void HandleTypeId(string typeIdStr)
    {
        int typeId = Int32.Parse(typeIdStr);
        // The parsed ID goes to the inherited AutoSetData, with "0" and null as its other
        // arguments.
        AutoSetData(typeId, "0", null);
    }
}
