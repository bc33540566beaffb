/*
 * One clickable row of the source list. It shows two label fields, and on click it closes panels,
 * flags the owning panel and follows the link text taken from the angle brackets.
 */
using System;
using UnityEngine;
using InterSource;
using InterMsg;

/// <summary>
/// 装备获取界面 中部分的Row
/// </summary>
public class EquipObtainWayRow : MonoBehaviour
{
    public UILabel labelLeft;
    public UILabel labelMid;

    public UIDragScrollView dragView;

    private UIMsgReceive uiMsgReceive;
    private XmlDataParse xmlDataParse;

    private string eventText;

    private EquipObtainWayPanel panel;


    public void Init(String content)
    {
        uiMsgReceive = UIMsgReceive.instance;
        xmlDataParse = XmlDataParse.mInstance;
        //事件
        int index = content.IndexOf("<");
        String eventStr = content.Substring(index);
        eventText = eventStr.Substring(1, eventStr.Length - 2);

        String[] contents = content.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
        string itemStr = contents[0];
        string lvStr = contents[1];

        ShowLabel(itemStr, lvStr);
    }

    public void SetDragView(UIScrollView view)
    {
        dragView.scrollView = view;
    }

    public void SetEquipObtainWayPanel(EquipObtainWayPanel panel)
    {
        this.panel = panel;
    }

    private void ShowLabel(string leftStr, string midStr)
    {
        labelLeft.text = leftStr;
        labelMid.text = midStr;
    }

    public void OnClick()
    {
        // ClickRow runs before the link is followed, so the panel skips its closing message when
        // it is destroyed. Init and SetEquipObtainWayPanel must both have run first.
        uiMsgReceive.PanelOut(true,false);
        panel.ClickRow();
        
        xmlDataParse.ParseLinkText(eventText,string.Empty,false,0);
    }
}
