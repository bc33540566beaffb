/*
 * Shows one pop-up notice in one of two forms: a newly opened function described by XML, or an
 * achievement with a reward item. ParseXml picks the form from the runtime type of its argument,
 * fills the labels and sprites, and sets Key. The three name-to-sprite tables built in Awake
 * decide which atlas and sprite the icon and its caption use. For an achievement, a reward item is
 * cloned under ItemTran and a coroutine waits for the item description before loading its image
 * over the network. Closing goes through NewFunctionNoticeController, either after the reward is
 * claimed or when a ReqAchieveRet message for the shown achievement arrives with showflag other
 * than 1.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using AFEngine;

public class NewFunctionNotice : MonoBehaviour
{
    #region Constants

    /// <summary>
    ///     最大宽
    /// </summary>
    public const int ICON_WIDTH = 84;

    /// <summary>
    ///     最大高
    /// </summary>
    public const int ICON_HEIGHT = 84;

    #endregion

    #region Variables

    /// <summary>
    /// Holds the label, icon sprite and caption sprite that InitObject fills for the XML form of
    /// the notice.
    /// </summary>
    public ClickPanelItems clickPanelItems;

    /// <summary>
    /// Atlas applied when the icon name is a key of _ActivityAtlasParam; set in the inspector, or
    /// from Resources by LoadPrefabs.
    /// </summary>
    public UIAtlas _ActivityAtlas;

    /// <summary>
    /// Atlas shared by the function icon and its caption sprite.
    /// </summary>
    public UIAtlas _NewFunctionAtlas;
    /// <summary>
    /// Root of the XML form; hidden in Awake and shown by ParseXml when it is given a string.
    /// </summary>
    public GameObject NoticeObj;
    /// <summary>
    /// Root of the achievement form; hidden in Awake and shown by ParseXml when it is given an
    /// AchieveParam.
    /// </summary>
    public GameObject AchieveObj;
    /// <summary>
    /// Template cloned for the reward of an achievement notice; the clone must carry a SevenDayItem
    /// component.
    /// </summary>
    public GameObject ItemObj;
    public Transform ItemTran;

    public UILabel Label1;
    public UILabel Label2;

    

    /// <summary>
    /// Stays 0 until an achievement is parsed. Close sends the achievement variant of the tween
    /// only when it is positive, and OnAchieveChange compares incoming ids against it.
    /// </summary>
    private int AchieveID = 0;

    /// <summary>
    /// Maps the function name from the XML &lt;name&gt; element to a sprite name in
    /// _NewFunctionAtlas.
    /// </summary>
    private Dictionary<string, string> _NewFunctionAtlasParam = new Dictionary<string, string>();
    /// <summary>
    /// Maps activity names to sprite names in _ActivityAtlas; "至尊会员" and "VIP福利" share one sprite.
    /// </summary>
    private Dictionary<string, string> _ActivityAtlasParam = new Dictionary<string, string>();
    /// <summary>
    /// Caption sprite names in _NewFunctionAtlas; a name missing here leaves the caption sprite as
    /// it was.
    /// </summary>
    private Dictionary<string, string> _IconTextParam = new Dictionary<string, string>();
    #endregion

    #region Properties
    /// <summary>
    ///     唯一标识
    /// </summary>
    public string Key { get; private set; }
    #endregion

    #region Private Methods

    /// <summary>
    /// Both forms start hidden, so a later ParseXml call shows exactly one. The tables are filled
    /// once here; a second Add with the same key would throw.
    /// </summary>
    void Awake()
    {
        NoticeObj.SetActive(false);
        AchieveObj.SetActive(false);
        InitIconText();
        InitNewNoticeUIAtlas();
        InitActivityAtlas();
    }

    void OnEnable()
    {
        // Subscribed only while enabled, so a disabled notice ignores achievement updates.
        MsgDispatch.AddListener((int)ResultCode.ReqAchieveRet, OnAchieveChange);
    }

    void OnDisable()
    {
        MsgDispatch.RemoveListener((int)ResultCode.ReqAchieveRet, OnAchieveChange);
    }

    /// <summary>
    /// Holds sixteen names; "一键出售", "至尊VIP地图" and "坐骑圣地" have icons in the function table but no
    /// caption here.
    /// </summary>
    private void InitIconText()
    {
        _IconTextParam.Add("技能", "jineng_zi");
        _IconTextParam.Add("锻造", "qianghua_zi");
        _IconTextParam.Add("公会", "gonghui_zi");
        _IconTextParam.Add("加入公会", "gonghui_zi");
        _IconTextParam.Add("坐骑", "Mount_zi");
        _IconTextParam.Add("排行", "paihang_zi");
        _IconTextParam.Add("元神", "yuanshen_zi");
        _IconTextParam.Add("翅膀", "chibang_zi");
        _IconTextParam.Add("勋章", "xunzhang_zi");
        _IconTextParam.Add("三足鼎立", "szdl_zi");
        _IconTextParam.Add("经验副本", "jyfb_zi");
        _IconTextParam.Add("降妖除魔", "xycm_zi");
        _IconTextParam.Add("BOSS挑战", "bosstz_zi");
        _IconTextParam.Add("神识之塔", "sszt_zi");
        _IconTextParam.Add("屠魔战场", "tmzc_zi");
        _IconTextParam.Add("混沌战场", "hdzc_zi");

    }

    private void InitNewNoticeUIAtlas()
    {
        _NewFunctionAtlasParam.Add("技能", "Skill");
        _NewFunctionAtlasParam.Add("锻造", "qianghua");
        _NewFunctionAtlasParam.Add("公会", "gonghui");
        _NewFunctionAtlasParam.Add("加入公会", "gonghui");
        _NewFunctionAtlasParam.Add("坐骑", "Mount");
        _NewFunctionAtlasParam.Add("排行", "paihangbang");
        _NewFunctionAtlasParam.Add("元神", "yuanshen");
        _NewFunctionAtlasParam.Add("翅膀", "chibang");
        _NewFunctionAtlasParam.Add("勋章", "Medal");
        _NewFunctionAtlasParam.Add("三足鼎立", "szdl");
        _NewFunctionAtlasParam.Add("经验副本", "jyfb");
        _NewFunctionAtlasParam.Add("降妖除魔", "xycm");
        _NewFunctionAtlasParam.Add("BOSS挑战", "bosstz");
        _NewFunctionAtlasParam.Add("神识之塔", "sszt");
        _NewFunctionAtlasParam.Add("屠魔战场", "tmzc");
        _NewFunctionAtlasParam.Add("一键出售", "sell");
        _NewFunctionAtlasParam.Add("混沌战场", "hdzc");
        _NewFunctionAtlasParam.Add("至尊VIP地图", "vdt");
        _NewFunctionAtlasParam.Add("坐骑圣地", "zqsd");
    }

    /// <summary>
    /// No key here also appears in the function table, so SetSpriteByIcon applies at most one atlas
    /// to a name.
    /// </summary>
    private void InitActivityAtlas()
    {
        _ActivityAtlasParam.Add("在线奖励", "zxjl");
        _ActivityAtlasParam.Add("等级礼包", "djlb");
        _ActivityAtlasParam.Add("每日签到", "mrqd");
        _ActivityAtlasParam.Add("七日豪礼", "qrhl");
        _ActivityAtlasParam.Add("活跃度", "hyd");
        _ActivityAtlasParam.Add("聚宝八卦", "jbbg");
        _ActivityAtlasParam.Add("离线经验", "lxjy");
        _ActivityAtlasParam.Add("首充礼包", "sclb");
        _ActivityAtlasParam.Add("至尊会员", "zzhy");
        _ActivityAtlasParam.Add("VIP福利", "zzhy");
        _ActivityAtlasParam.Add("神器神甲", "sqsj");
        _ActivityAtlasParam.Add("珠光宝气", "zgbq");
        _ActivityAtlasParam.Add("百万富翁", "bwfw");
        _ActivityAtlasParam.Add("千万富翁", "qwfw");
        _ActivityAtlasParam.Add("七日充值", "qrczdl");
        _ActivityAtlasParam.Add("基金", "jj");
        _ActivityAtlasParam.Add("强化石礼包", "qhlb");
        _ActivityAtlasParam.Add("累计充值", "ljcz");
        _ActivityAtlasParam.Add("功勋挑战", "gxtz");
        _ActivityAtlasParam.Add("试炼之塔", "slzt");
        _ActivityAtlasParam.Add("天羽幻境", "tyhj");
		
    }

    // 成就改变接受消息
    private void OnAchieveChange(object param)
    {
        if (param != null)
        {
            // The payload must be a Dictionary<object, object> holding boxed ints under "id" and
            // "showflag"; any other type makes the casts throw.
            Dictionary<object, object> retdict = (Dictionary<object, object>)param;
            if (retdict != null)
            {
                if (retdict.ContainsKey("id") && retdict.ContainsKey("showflag"))
                {
                    int id = (int)retdict["id"];
                    int showflag = (int)retdict["showflag"];

                    // For example, with AchieveID 12, a message with id 12 and showflag 0 closes
                    // the notice, while id 12 with showflag 1, or id 13, leaves it open.
                    if (AchieveID == id && showflag != 1)
                    {
                        Close();
                    }
                }
            }
        }
    }

    #endregion

    #region Public Methods
    /// <summary>
    /// Dispatches on the exact runtime type. A string is parsed as XML and an AchieveParam is shown
    /// as an achievement; null, any other type or a subclass leaves both forms hidden. The
    /// GameObject is returned in every case.
    /// </summary>
    public GameObject ParseXml(object param)
    {
        if (param != null)
        {
            if (param.GetType() == typeof(string))
            {
                NoticeObj.SetActive(true);
                // 解析后的NewFunctionNotice
                string xmlObj = (string)param;
                // Exceptions from parsing or from filling the UI are logged together with the raw
                // XML and then dropped, so NoticeObj stays visible even if it was only partly
                // filled.
                try
                {
                    XmlDocument doc = LoadXml(xmlObj);
                    // LoadXml returns null for text that is not well-formed XML; then nothing is
                    // filled and Key keeps its earlier value.
                    if (doc != null)
                    {
                        ItemData data = InitData(doc);
                        // Key becomes the function name, or an empty string when the XML has no
                        // <name> element.
                        Key = data.iconName;
                        InitObject(data);
                    }
                }
                catch (System.Exception e)
                {

                    Debug.Log(e.Message + "\n" + xmlObj);
                }

            }
            else if (param.GetType() == typeof(AchieveParam))
            {
                AchieveObj.SetActive(true);
                AchieveParam p = (AchieveParam)param; 
                AchieveID = p.mID;
                // An achievement notice is keyed by its id as text; for example, id 12 gives "12".
                Key = AchieveID.ToString();
                Label1.text = p.mName;
                // Every "?/" is removed from the achievement text before it is displayed.
                Label2.text = p.mAchieve.Replace("?/", "");



                // Only the first reward entry is shown, in the form typeIDxcount. For example,
                // "1001x5" gives typeID 1001 and num 5, and "1001" gives num 0. A part that fails
                // TryParse yields 0.
                if (p.mItem.Count > 0 && string.IsNullOrEmpty(p.mItem[0]) == false)
                {
                    int typeID = 0;
                    int num =  0;
                    string[] newItem = p.mItem[0].Split('x');
                    if (newItem.Length > 0)
                    {
                        int.TryParse(newItem[0], out typeID);

                        if (newItem.Length > 1)
                        {
                            int.TryParse(newItem[1], out num);

                        }

                    }
                    GameObject g = Instantiate(ItemObj);
                    // The clone is parented under ItemTran first, then its scale and position are
                    // reset so it sits at the anchor at its natural size.
                    g.transform.parent = ItemTran;
                    g.transform.localScale = Vector3.one;
                    g.transform.localPosition = Vector3.zero;
                    SevenDayItem item = g.GetComponent<SevenDayItem>();
                    item.init(gameObject);
                    item.TypeID = typeID;
                    item.Num.text = num.ToString();
                    // The icon loads asynchronously, so the item shows without a texture until
                    // LoadDone sets it.
                    StartCoroutine(GetItemTexture(item));
                }
            }
        }
        return gameObject;
    }

    /// <summary>
    /// Sends the claim request for the current achievement and closes at once without waiting for a
    /// reply; if no achievement was parsed, the request carries id 0.
    /// </summary>
    public void ClickButton()
    {
        Global.mInterClient.ReqAchGift(AchieveID);

        Close();
    }

    public void ButtonSound()
    {
        Global.OpenCloseSound();
    }

    #endregion

    #region IEnumerator Method

    /// <summary>
    /// If the description is not cached yet, it requests it and restarts itself after 0.5 seconds,
    /// repeating until the entry appears or mItem is destroyed. It then sets the effect from the
    /// item quality and starts loading data/i/&lt;icon&gt;.png, which LoadDone applies.
    /// </summary>
    private IEnumerator GetItemTexture(SevenDayItem mItem, float wait = 0)
    {
        yield return new WaitForSeconds(wait);


        if (mItem == null) yield break;
        // Reads of the shared description table happen under the same lock that ZXJLItem takes.
        lock (Global.mInterClient.mItemDesp2)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(mItem.TypeID) == false)
            {
                Global.mInterClient.GetItemDesp(mItem.TypeID, string.Empty);
                StartCoroutine(GetItemTexture(mItem, 0.5f));
                yield break;
            }
        }

        mItem.ItemEffect.atlas = Global.uiMsgReceive.Res_ItemEffect;

        mItem.OpenEffect = true;
        mItem.StartLoading = true;

        lock (Global.mInterClient.mItemDesp2)
        {
            int quality = Global.mInterClient.mItemDesp2[mItem.TypeID].mQuality;
            mItem.EffectColor = EquipUtil.GetEffectColor(quality);
            // OpenEffect was set true above, and an empty effect color for this quality turns it
            // back off.
            if (mItem.EffectColor.Equals(string.Empty))
            {
                mItem.OpenEffect = false;
            }

            string IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[mItem.TypeID].mIconID);
            string str = "data/i/" + IconID + ".png";
            // web load images
            Global.netload.LoadData(str, LoadDone, mItem);
        }
    }

    /// <summary>
    /// Callback for the network load, where param is the SevenDayItem given to LoadData. If the
    /// bytes are null or fail to convert, the item keeps its current texture.
    /// </summary>
    void LoadDone(object retValue, object param)
    {
        byte[] val = (byte[])retValue;

        if (val != null)
        {
            Texture2D texture = Global.byte2texture(val);
            if (texture != null)
            {
                SevenDayItem mItem = param as SevenDayItem;
                mItem.ItemTex.mainTexture = texture;
            }
        }
    }
    #endregion

    private static void NewFunctionSpecialOpen(ItemData data)
    {
        switch (data.iconName)
        {
            case "翅膀":
                break;
            case "勋章":
                break;
            case "坐骑":
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Fills the XML form; the icon sprite and the caption are both looked up by the parsed
    /// function name.
    /// </summary>
    private void InitObject(ItemData data)
    {
        SetLabel(clickPanelItems.label, data.label);
        SetSprite(clickPanelItems.icon, data.iconName);
        SetIconText(clickPanelItems.iconText, data.iconName);
    }

    /// <summary>
    /// The caption is always sized by width to ICON_WIDTH, whatever its native shape.
    /// </summary>
    private void SetIconText(UISprite sprite, string iconName)
    {
        if (_IconTextParam.ContainsKey(iconName))
        {
            sprite.atlas = _NewFunctionAtlas;
            sprite.spriteName = _IconTextParam[iconName];
            ApplyWidthAndHeight(sprite, false);
        }
    }

    /// <summary>
    /// Only top-level &lt;NewFunction&gt; elements are read. If several appear, later ones
    /// overwrite the fields they contain. Both fields start as empty strings, so callers never see
    /// null.
    /// </summary>
    private ItemData InitData(XmlDocument doc)
    {
        ItemData retData = new ItemData();
        retData.iconName = string.Empty;
        retData.label = string.Empty;
        foreach (XmlNode node in doc.ChildNodes)
        {
            if (node.Name == "NewFunction")
            {
                InitOneFunction(ref retData, node);
            }
        }
        return retData;
    }



    /// <summary>
    /// Reads only the first child of the root, which must be &lt;Function&gt;. Inside it,
    /// &lt;lable&gt; supplies its text attribute and &lt;name&gt; its inner text. An empty
    /// &lt;NewFunction&gt;, or a &lt;lable&gt; with no text attribute, throws, and ParseXml catches
    /// and logs that.
    /// </summary>
    private void InitOneFunction(ref ItemData data, XmlNode root)
    {
        XmlNode node = root.ChildNodes[0];
        if (node.Name == "Function")
        {
            foreach (XmlNode newNode in node.ChildNodes)
            {
                if (newNode.Name == "lable")
                {
                    data.label = newNode.Attributes["text"].Value;
                }
                if (newNode.Name == "name")
                {
                    data.iconName = newNode.InnerText;
                }

            }
        }
    }

    /// <summary>
    /// Returns null, instead of throwing, when the text is not well-formed XML.
    /// </summary>
    private XmlDocument LoadXml(string xml)
    {
        XmlDocument doc = new XmlDocument();

        try
        {
            doc.LoadXml(xml);
        }
        catch
        {
            doc = null;
        }

        return doc;
    }



    /// <summary>
    ///     动态加载各个Card上面的UIAtlas
    /// </summary>
    private void LoadPrefabs()
    {
        _ActivityAtlas = Resources.Load("ActivityIcon/ActivityIcon Atlas", typeof(UIAtlas)) as UIAtlas;
        _NewFunctionAtlas = Resources.Load("NewFunctionNotice/NewFunctionNotice Atlas", typeof(UIAtlas)) as UIAtlas;
    }

    /// <summary>
    ///     设置图片
    /// </summary>
    /// <param name="sprite"></param>
    /// <param name="spritename"></param>
    private void SetSprite(UISprite sprite, string spritename)
    {
        // A missing sprite slot is skipped here, because SetSpriteByIcon writes to the sprite
        // without checking it.
        if (sprite != null)
        {
            SetSpriteByIcon(sprite, spritename);
        }
    }

    private void SetSpriteByIcon(UISprite sprite, string icon)
    {
        // A name found in neither table leaves the sprite's previous atlas and sprite name in
        // place.
        if (_NewFunctionAtlasParam.ContainsKey(icon))
        {
            setAtlasAndSpriteName(sprite, _NewFunctionAtlas, _NewFunctionAtlasParam, icon);
        }

        if (_ActivityAtlasParam.ContainsKey(icon))
        {
            setAtlasAndSpriteName(sprite, _ActivityAtlas, _ActivityAtlasParam, icon);
        }
    }

    private void setAtlasAndSpriteName(UISprite sprite, UIAtlas atlas, Dictionary<string, string> atlasParam, string icon)
    {
        sprite.atlas = atlas;
        sprite.spriteName = atlasParam[icon];
        ApplyWidthAndHeight(sprite);
    }

    /// <summary>
    /// Starts from the native size, then fixes the longer side at 84 and lets the other side follow
    /// the aspect ratio. For example, a 60x120 icon becomes 42x84, and 120x60 or square icons are
    /// fixed by width. Captions (isPicture false) are always fixed by width.
    /// </summary>
    private void ApplyWidthAndHeight(UISprite sprite, bool isPicture = true)
    {
        sprite.MakePixelPerfect();

        if (isPicture == false)
        {
            ScaleBaseOnWidth(sprite);
            return;
        }

        if (sprite.height > sprite.width)
        {
            ScaleBaseOnHeight(sprite);
        }
        else
        {
            ScaleBaseOnWidth(sprite);
        }
    }

    private static void ScaleBaseOnWidth(UISprite sprite)
    {
        // The aspect source is set before the size so that NGUI derives the other side from the
        // new value.
        sprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
        sprite.width = ICON_WIDTH;
    }

    private static void ScaleBaseOnHeight(UISprite sprite)
    {
        sprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        sprite.height = ICON_HEIGHT;
    }

    /// <summary>
    ///     设置文本
    /// </summary>
    /// <param name="label"></param>
    /// <param name="text"></param>
    private void SetLabel(UILabel label, string text)
    {
        label.text = text;
    }

    /// <summary>
    /// Does nothing while an iTween component is attached, so repeated calls start no second tween.
    /// An achievement notice passes true to CloseTween.
    /// </summary>
    public void Close()
    {
        if (gameObject.GetComponent<iTween>() == null)
        {
            if(AchieveID > 0)
            {
                NewFunctionNoticeController.Instance.CloseTween(gameObject, true);
            }
            else
            {
                NewFunctionNoticeController.Instance.CloseTween(gameObject);
            }
            
        }
    }
}
