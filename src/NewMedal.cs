/*
 * Shows one upgradeable equipment slot, chosen by submenu name, with its current item, its next
 * item and the essence cost. Requestor stores the name and sends the opening request. The reply
 * comes back as a talk-window message, which is handled only while the panel is enabled. That
 * reply fills the current side from the equipped item, or from the reply's first ID if the slot is
 * empty, and fills the upgrade side from the reply's cost table. OnUpdateClick compares the parsed
 * counts before it sends the upgrade request, and PlayUpdateEffect carries that result to the next
 * handled reply.
 */
using UnityEngine;
using System.Collections.Generic;

using AFEngine;
using InterMsg;

public class NewMedal : CustomBehavior
{
    public ShenLuItem itemPrefab;
    public UITexture bGTexture;
    public Shader bGSharder;
    public UILabel nowFirstAttr;
    public UILabel nowSecondAttr;
    public GameObject nowSecondAttrPanel;
    public UILabel nowName;
    public UILabel nowPower;
    public UILabel updateFirstAttr;
    public UILabel updateSecondAttr;
    public GameObject updateSecondAttrPanel;
    public UILabel updateName;
    public UILabel updatePower;

    /// <summary>
    /// Parsed from each reply and compared with consumeMaterial, both to color the cost label and
    /// to decide whether an upgrade is sent.
    /// </summary>
    private int ownMaterial;
    private int consumeMaterial;
    private string consumeMaterialTitle;
    public UILabel consumeMaterialLable;

    public GameObject upgradeShow;
    public GameObject maxShow;
    public GameObject attributeShow;

    public GameObject upBut;
    public GameObject notKaiTongBut;

    public List<ShenLuItem> itemList = new List<ShenLuItem>();
    public ShenLuItem currentItem;
    public ShenLuItem upGradeItem;

    /// <summary>
    /// Definitions looked up by type ID for the current and next item. Each is reset to null before
    /// its lookup.
    /// </summary>
    private InterItemDef interItemDef;
    private InterItemDef interItemDefNext;
    private int nextItemTypeID;
    /// <summary>
    /// Set from the equipped item or from the reply. nextItemTypeID is always this value plus one.
    /// </summary>
    private int currentItemTypeID;

    public GameObject mainPanel;

    private string menuName;
    private bool HasGuide;
    private Transform GuidePos;
    public UILabel goumaitujing;
    bool PlayUpdateEffect = false;

    void OnEnable()
    {
        MsgDispatch.AddListener((int)MsgID.MsgID_TalkWindow, ReceiveTalkWindow);
    }

    void OnDisable()
    {
        MsgDispatch.RemoveListener((int)MsgID.MsgID_TalkWindow, ReceiveTalkWindow);
    }

    public static event openJiFenShop OnButtonClcik;

    public override void Requestor(FullShieldWindowMsg menu)
    {
        // menuName selects both the request in SetMsgToServer and the branch in OnUpdateClick.
        menuName = menu.submenu;
        SetMsgToServer(menuName);
    }
    public override void Init(object param)
    {
        if (param == null)
        {
            return;
        }
        // A null parameter leaves HasGuide unchanged.
        HasGuide = (bool)param;
    }

    void SetMsgToServer(string name)
    {
        switch (name)
        {
            case "血符":
                // Each known name sends its own key with "100". An unknown name sends nothing but
                // still clears PlayUpdateEffect.
                Global.mInterClient.IconTalk("xuefu", "", "100");
                break;

            case "暗器":
                Global.mInterClient.IconTalk("anqi", "", "100");
                break;
            case "披风":
                Global.mInterClient.IconTalk("pifeng", "", "100");
                break;
            case "魂珠":
                Global.mInterClient.IconTalk("hunzhu", "", "100");
                break;
        }
        PlayUpdateEffect = false;
    }
    void Start()
    {
        upBut.SetActive(true);
    }

    public void ReceiveTalkWindow(object param)
    {
        Dictionary<object, object> dic = (Dictionary<object, object>)param;

        int windowid = (int)dic["windowid"];
        int talkid = (int)dic["talkid"];

        // Only talk ID 1 is handled, and only for the four window IDs below.
        if (talkid != 1)
        {
            return;
        }
        string msg = (string)dic["msg"];

        if (windowid != 82 && windowid != 79 && windowid != 80 && windowid != 81)
        {
            return;
        }


        // Each window ID pairs a slot key in the character's item map with the name used in the
        // cost label: 82 uses -76, 79 uses -70, 80 uses -72 and 81 uses -74.
        switch (windowid)
        {
            case 82:
                ParseAttribute(msg, -76, "披风");
                break;
            case 79:
                ParseAttribute(msg, -70, "暗器");
                break;
            case 80:
                ParseAttribute(msg, -72, "血符");
                break;
            case 81:
                ParseAttribute(msg, -74, "魂珠");
                break;
            default:
                break;
        }
        // PlayUpdateEffect is cleared by SetMsgToServer and by an upgrade click that is short of
        // essence. Until then, every handled reply after a sent upgrade plays the effect.
        if (PlayUpdateEffect)
        {
             UIMsgReceive.instance.PlaySucceedEffect(new Vector3(150, 25, 0));
        }
        
    }
    void ParseAttribute(string msg, int pos, string name)
    {
        // The title must be set before ParseNextAttribute builds the cost label from it.
        SetMaterialTitle(name);
        ParseCurrentAttribute(pos, name, msg);
        ParseNextAttribute(pos, msg);
    }



    void SetNowAttribute(int id)
    {
        interItemDef = null;
        string attr = string.Empty;


        // An ID of 0 clears the definition but leaves the labels and icon showing their old
        // values.
        if (id != 0)
        {
            // The lookup uses currentItemTypeID rather than the argument; every caller passes that
            // same field.
            interItemDef = Global.mInterClient.mItemDesp2[currentItemTypeID];
            attr = Global.mInterClient.GetItemAttribute(interItemDef);

            currentItem.Init(currentItemTypeID);


            nowName.text = interItemDef.mName;
            nowPower.text = "$" + interItemDef.mComatEffectiveness.ToString();
            nowFirstAttr.text = TipStringHandler(attr);
        }

    }
    void SetNextAttribute(int id)
    {
        interItemDefNext = null;
        string attr = string.Empty;

        if (id != 0)
        {
            interItemDefNext = Global.mInterClient.mItemDesp2[nextItemTypeID];
            attr = Global.mInterClient.GetItemAttribute(interItemDefNext);

            upGradeItem.Init(nextItemTypeID);

            updateName.text = interItemDefNext.mName;
            updatePower.text = "$" + interItemDefNext.mComatEffectiveness.ToString();
            updateFirstAttr.text = TipStringHandler(attr);
        }
    }
    /// <summary>
    /// If the slot holds an item, its type ID is shown and attributeShow is visible. Otherwise the
    /// first ID in the reply's list is used and attributeShow is hidden.
    /// </summary>
    void ParseCurrentAttribute(int pos, string name, string msg)
    {
        if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(pos))
        {
            attributeShow.SetActive(true);
            //装备中
            InterItem interItem = (InterItem)Global.mInterClient.mMainCharacter.mItems[pos];

            currentItemTypeID = interItem.mTypeID;
            SetNowAttribute(currentItemTypeID);
        }
        else
        {
            attributeShow.SetActive(false);
            //未装备
            string[] msgs = msg.Split(new char[1] { '?' }, System.StringSplitOptions.RemoveEmptyEntries);
            msgs = msgs[0].Split(new char[1] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
            ownMaterial = int.Parse(msgs[0]);

            string[] itemIDs = msgs[1].Split(new char[1] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);

            currentItemTypeID = int.Parse(itemIDs[0]);

            SetNowAttribute(currentItemTypeID);
        }
    }
    void ParseNextAttribute(int pos, string msg)
    {
        string[] msgs = msg.Split(new char[1] { '?' }, System.StringSplitOptions.RemoveEmptyEntries);
        msgs = msgs[0].Split(new char[1] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
        ownMaterial = int.Parse(msgs[0]);


        string[] itemIDs = msgs[1].Split(new char[1] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);

        // Entries come in groups of four, with the type ID first and the cost fourth, so Length -
        // 4 is the ID of the last group. Matching that ID, or the literal maxlevel, shows the
        // maximum-level state and hides the cost label.
        if (itemIDs[0] == "maxlevel" || currentItemTypeID == int.Parse(itemIDs[itemIDs.Length - 4]))
        {
            upgradeShow.SetActive(false);
            maxShow.SetActive(true);
            consumeMaterialLable.gameObject.SetActive(false);
        }
        else
        {
            upgradeShow.SetActive(true);
            maxShow.SetActive(false);
            consumeMaterialLable.gameObject.SetActive(true);
            nextItemTypeID = currentItemTypeID + 1;

            // With the slot empty, the cost shown is the cost of the current ID itself. With an
            // item equipped, it is the cost of the next ID. In both cases every field before the
            // match is parsed as an integer. If nothing matches, consumeMaterial keeps its
            // previous value.
            if (!Global.mInterClient.mMainCharacter.mItems.ContainsKey(pos))
            {
                goumaitujing.text = "[u]购买" + menuName + "结晶[/u]";
                for (int i = 0; i < itemIDs.Length; ++i)
                {
                    if (int.Parse(itemIDs[i]) == currentItemTypeID)
                    {
                        consumeMaterial = int.Parse(itemIDs[i + 3]);


                        if (consumeMaterial > ownMaterial)
                        {
                            // The owned count is red when it is short of the cost and green
                            // otherwise, followed by /cost.
                            consumeMaterialLable.text = "[FFD800FF]" + consumeMaterialTitle + "[-]" + "[ff0000]" + ownMaterial.ToString() + "[-]/" + consumeMaterial.ToString();
                        }
                        else
                        {
                            consumeMaterialLable.text = "[FFD800FF]" + consumeMaterialTitle + "[-]" + "[00ff00]" + ownMaterial.ToString() + "[-]/" + consumeMaterial.ToString();
                        }
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < itemIDs.Length; ++i)
                {
                    if (int.Parse(itemIDs[i]) == nextItemTypeID)
                    {
                        // Example: with "50#3001_1_1_20_3002_1_1_30" and 3001 equipped, the next
                        // ID 3002 is found at index 4, so the cost is field 7, which is 30. Since
                        // 30 > 50 is false, the label shows 50/30 in green.
                        consumeMaterial = int.Parse(itemIDs[i + 3]);


                        if (consumeMaterial > ownMaterial)
                        {
                            consumeMaterialLable.text = "[FFD800FF]" + consumeMaterialTitle + "[-]" + "[ff0000]" + ownMaterial.ToString() + "[-]/" + consumeMaterial.ToString();
                        }
                        else
                        {
                            consumeMaterialLable.text = "[FFD800FF]" + consumeMaterialTitle + "[-]" + "[00ff00]" + ownMaterial.ToString() + "[-]/" + consumeMaterial.ToString();
                        }
                        break;
                    }
                }
            }

            SetNextAttribute(nextItemTypeID);
        }
    }
    void SetMaterialTitle(string name)
    {
        consumeMaterialTitle = "消耗" + name + "精华 : ";
    }

    /// <summary>
    /// Turns font and break markup into NGUI color tags and newlines, and removes every '+'. For
    /// example, "&lt;font color='#ff0000'&gt;ATK+10&lt;/font&gt;&lt;br&gt;" becomes
    /// "[ff0000]ATK10\n".
    /// </summary>
    string TipStringHandler(string desp)
    {
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("<br>", "\n");
            desp = desp.Replace("<br/>", "\n");
            desp = desp.Replace("</br>", "");
            desp = desp.Replace("<font color='#", "[");
            // Every "'>" becomes ']', not only the one that closes a font tag.
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("</font>", "");
            desp = desp.Replace("+", "");
        }
        return desp;
    }

    public void OnUpdateClick()
    {
        // Each branch checks the counts from the last reply. An unknown menuName sends nothing.
        switch (menuName)
        {
            case "血符":
                if (consumeMaterial > ownMaterial)
                {
                    Global.Alert("血符精华不足");
                }
                else
                {
                    Global.mInterClient.IconTalk("xuefu", "", "1000");
                }

                break;

            case "暗器":
                if (consumeMaterial > ownMaterial)
                {
                    Global.Alert("暗器精华不足");
                }
                else
                {
                    Global.mInterClient.IconTalk("anqi", "", "1000");
                }
                break;
            case "披风":
                if (consumeMaterial > ownMaterial)
                {
                    Global.Alert("披风精华不足");
                }
                else
                {
                    Global.mInterClient.IconTalk("pifeng", "", "1000");
                }
                break;
            case "魂珠":
                if (consumeMaterial > ownMaterial)
                {
                    Global.Alert("魂珠精华不足");
                }
                else
                {
                    Global.mInterClient.IconTalk("hunzhu", "", "1000");
                }
                break;
            default:
                break;
        }
        // True only when the counts let the upgrade request above be sent.
        PlayUpdateEffect = consumeMaterial <= ownMaterial;
    }

    public void OnKaiTongClick()
    {
        // Sends the same opening request as Requestor, so the next reply refreshes the panel
        // without playing the effect.
        SetMsgToServer(menuName);
    }
    //前往商城
    public void GoToMall()
    {
        // Asks the client for the shop list with both arguments 0 and sets the mall's current page
        // to 0.
        Global.mInterClient.VcoinShopList(0, 0);
        Mall.SetCurPage(0);
    }
}
