/*
 * Builds the equipment-source window from a server reply. Init stores a function name before Start
 * runs, and Start uses that name to pick a layout and send a request. The reply arrives as a
 * talk-window message, which is handled only while the panel is enabled. Depending on the talk ID,
 * the reply fills either a chain of items or a set of star items, and then a list of clickable
 * rows. A row calls ClickRow before it follows its link, and this stops OnDestroy from sending its
 * closing message.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using AFEngine;
using InterMsg;
using InterSource;

/// <summary>
/// 实现装备获取界面
/// </summary>
public class EquipObtainWayPanel : CustomBehavior
{
    public GameObject upTitleBg;
    public GameObject upTitle;
    public UILabel downTitle;
    public UIGrid starItemGrid;
    public Transform itemPanel;
    public Transform rowPanel;
    public UIGrid rowGrid;

    public EquipObtainWayStarItem starItemPrefab;
    public EquipObtainWayItem itemResource;
    public EquipObtainWayRow rowResource;

    public UIScrollBar rowScrollBar;

    /// <summary>
    /// Maps the function name to the third IconTalk argument that Start sends.
    /// </summary>
    private Dictionary<String, String> iconTalkDictionary = new Dictionary<string, string>()
    {
        {"装备获取", "100"},
        {"元神", "200"},
        {"勋章", "300"},
        {"锻造", "400"},
        {"坐骑", "500"},
        {"翅膀", "600"},
        {"神器", "700"},
    };
    /// <summary>
    /// Layout 1 keeps the top item chain and hides the star grid. Layout 2 hides the top title and
    /// the item panel instead.
    /// </summary>
    private Dictionary<String, int> modelDictionary = new Dictionary<string, int>()
    {
        {"装备获取", 1},
        {"勋章", 2},
        {"元神", 2},
        {"锻造", 2},
        {"坐骑", 2},
        {"翅膀", 2},
        {"神器", 2},
    };

    private String functionName;
    private bool isClickRow = false;

    public override void Init(object param)
    {
        // This must be a key of both dictionaries above, because Start indexes them directly.
        functionName = (String)param;

    }

    public void ClickRow()
    {
        isClickRow = true;
    }

    void Start()
    {
        rowScrollBar.barSize = 0.17f;
        rowScrollBar.Velvovan_IsChange = true; //初始设置滚动条,以达到拖动自适应

        EnterModel(modelDictionary[functionName]);
        Global.mInterClient.IconTalk("getweapon", "", iconTalkDictionary[functionName]);
    }

    void OnEnable()
    {
        MsgDispatch.AddListener((int)MsgID.MsgID_TalkWindow, OnNpcTalkWindow);
    }

    void OnDisable()
    {
        MsgDispatch.RemoveListener((int)MsgID.MsgID_TalkWindow, OnNpcTalkWindow);
    }

    void OnDestroy()
    {
        // Once a row has been clicked, the closing message is not sent.
        if (isClickRow)
        {
            return;
        }
        Msgparam msgparam = new Msgparam(20480, 0, null);
        Global.uiMsgReceive.uiToui(msgparam);
    }

    private void EnterModel(int model)
    {
        if (model == 1)
        {
            starItemGrid.gameObject.SetActive(false);
        }
        else if (model == 2)
        {
            upTitleBg.SetActive(false);
            upTitle.SetActive(false);
            itemPanel.gameObject.SetActive(false);
        }
    }

    private void OnNpcTalkWindow(object param)
    {
        Dictionary<object, object> dic = (Dictionary<object, object>)param;

        int windowid = (int)dic["windowid"];
        int talkid = (int)dic["talkid"];

        // Replies for other window IDs are ignored. Because talkid is read before this check,
        // every reply must carry both keys.
        if (windowid != 68)
        {
            return;
        }

        String msg = (string)dic["msg"];
        // Only the text before the first '?' is parsed.
        msg = msg.Split(new char[] { '?' }, StringSplitOptions.RemoveEmptyEntries)[0];

        switch (talkid)
        {
            case 0:
                HandleTalkId0(msg);
                break;
            case 1:
                HandleTalkId1(msg);
                break;
        }
    }

    private void HandleTalkId0(String msg)
    {
        // Talk ID 0 carries items@rows, and both titles are fixed strings.
        String[] mainArray = msg.Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);
        SetWindowName("装备获取");
        SetDownTitle("装备获取途径");
        HandleItem(mainArray[0]);
        HandleRow(mainArray[1]);
    }

    private void HandleTalkId1(String msg)
    {
        // Talk ID 1 carries title@stars@lowerTitle@rows, in that order.
        String[] mainArray = msg.Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);
        SetWindowName(mainArray[0]);
        HandleStarItem(mainArray[1]);
        SetDownTitle(mainArray[2]);
        HandleRow(mainArray[3]);
    }

    private void HandleItem(String content)
    {
        List<EquipObtainWayItem> itemList = new List<EquipObtainWayItem>();
        // Each '#'-separated entry becomes one item, placed left to right in order.
        String[] contentList = content.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (var singleContent in contentList)
        {
            EquipObtainWayItem item = Instantiate(itemResource);
            item.transform.parent = itemPanel;
            item.transform.localScale = Vector3.one;
            //暂时没有显示数量的要求，先不传
            item.Init(singleContent);
            item.SetDragView(itemPanel.GetComponent<UIScrollView>());
            itemList.Add(item);
        }
        AdjustItemsPosition(itemList);
    }
    private void AdjustItemsPosition(List<EquipObtainWayItem> itemList)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            EquipObtainWayItem item = itemList[i];
            // Items sit 305 units apart starting at x = -504, so the third item (i = 2) lands at x
            // = 106.
            item.transform.localPosition = new Vector3(-504 + i * 305, 38, 0);
        }
        // At least one item is expected. The last item has no following step, so its arrow is
        // hidden.
        itemList[itemList.Count - 1].HideArrow();
    }

    private void HandleStarItem(String content)
    {
        String[] contentList = content.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < contentList.Length; i++)
        {
            EquipObtainWayStarItem item = Instantiate(starItemPrefab);
            item.transform.parent = starItemGrid.transform;
            item.transform.localScale = Vector3.one;

            item.Init(contentList[i]);
        }
        // Reposition lays out the children just added to the grid.
        starItemGrid.Reposition();
    }

    private void HandleRow(String content)
    {
        String[] contentList = content.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (String singleStr in contentList)
        {
            EquipObtainWayRow row = Instantiate(rowResource);
            row.transform.parent = rowGrid.transform;
            row.transform.localScale = Vector3.one;
            row.Init(singleStr);
            row.SetDragView(rowPanel.GetComponent<UIScrollView>());
            // Each row needs this reference so its click can reach ClickRow.
            row.SetEquipObtainWayPanel(this);
        }
        rowGrid.Reposition();
    }

    private void SetDownTitle(String title)
    {
        downTitle.text = title;
        // The label is shown whenever a title is set.
        downTitle.gameObject.SetActive(true);
    }

    private void SetWindowName(String name)
    {
        AfMenuController.InstanceSetTitle(name);
    }
}
