/*
 * Builds a horizontal list of entries from an XML file chosen by the menu string given to
 * Requestor, with one page dot per four entries. Requestor stores the menu type and starts a
 * version check that compares a number from the server with the one kept in PlayerPrefs. When the
 * server's number is higher, the check downloads the XML into the local cache, and in every branch
 * it then calls GetData. GetData loads the cached file when present or the bundled copy otherwise.
 * loadXml parses each item element into a TaskActivityParam, and CreateObjs instantiates the
 * entries, resets the scroll panel, builds the page dots and hides the JiaZai object that Start
 * turned on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using AFEngine;
using System.Xml;

public class TaskActivity : CustomBehavior
{
    public UIPanel ObjPanel;
    public Transform ObjTran;
    public Transform PointTran;
    public GameObject ObjPrefab, PointPrefab;

    /// <summary>
    /// One parsed item element, with one field per child tag: id, name, name_id, time_state, time,
    /// position, level, reward and desp fill ID, Name, NameID, TimeState, mTime, GoPos, Level, Drop
    /// and Desp. Missing or empty tags leave the field at its default, null for strings and 0 for
    /// ID.
    /// </summary>
    private struct TaskActivityParam
    {
        public string Type;
        public int ID;
        public string Name;
        public string NameID;
        public string TimeState;
        public string mTime;
        public string GoPos;
        public string Level;
        public string Drop;
        public string Desp;
       
        
    };
    /// <summary>
    /// Filled by loadXml and read by CreateObjs and SetPage; cleared before each parse so a second
    /// load does not append to the first.
    /// </summary>
    private List<TaskActivityParam> mObjs = new List<TaskActivityParam>();

    /// <summary>
    /// Set from the menu string in Requestor; GetData uses it to pick the file, and every parsed
    /// entry copies it into Type.
    /// </summary>
    public string mType = string.Empty;
    public int Page;
    public int CurPage;
    /// <summary>
    /// One TaskActivityPoint per page, in page order; Page_Click walks it to move the highlight.
    /// </summary>
    public List<TaskActivityPoint> DownPoints=new List<TaskActivityPoint>();
   
    public int ClickPage;
    private UIGrid PointGrid;

    void Awake()
    {
        PointGrid = PointTran.GetComponent<UIGrid>();
    }

    void Start()
    {
        Global.uiMsgReceive.JiaZai.SetActive(true);
    }

    /// <summary>
    /// Only the two menu strings in the switch start a load; any other value leaves the list empty
    /// and JiaZai still showing.
    /// </summary>
    public override void Requestor(FullShieldWindowMsg menu)
    {
        mType = menu.menu;
        switch (mType)
        {
            case "每日活动":
                // The string overload of StartCoroutine finds the method by name, so renaming
                // GetActivityVersion or GetTaskVersion breaks these calls.
                StartCoroutine("GetActivityVersion");
                break;
            case "日常任务":
                StartCoroutine("GetTaskVersion");
                break;
        }
    }

    IEnumerator GetActivityVersion()
    {
        // Fetches a plain-text version number; the XML itself is downloaded only when that number
        // is above the stored one.
        WWW getVersion = new WWW(InterSource.StaticData.MAINURL + "data/xml/TesewanfaXml/activityversion.inf");
        yield return getVersion;
        if (getVersion.error == null)
        {
            int newVersion = 0;
            if (int.TryParse(getVersion.text, out newVersion))
            {
                // 9 is the default when no version has been stored yet, so the server number must
                // be above 9 before the first download.
                int oldVersion = PlayerPrefs.GetInt("ActivityVersion", 9);
                
                if (newVersion > oldVersion)
                {
                    WWW rchd = new WWW(InterSource.StaticData.MAINURL + "data/xml/TesewanfaXml/rchd.xml");
                    yield return rchd;
                    if (rchd.error == null)
                    {
                        Global.WriteBytes(InterSource.StaticData.SavePath + "/cache1/data/xml/TesewanfaXml/rchd.xml", rchd.bytes);
                        // The stored version advances only after WriteBytes returns, so a failed
                        // download leaves the old number and is tried again on the next open.
                        PlayerPrefs.SetInt("ActivityVersion", newVersion);
                    }
                    else
                    {
                        Debug.Log("GetActivityXmlError: " + rchd.error);
                    }
                }
            }
            // Runs whether or not the version text parsed; a failed version request still shows
            // the cached or bundled list.
            GetData();
        }
        else
        {
            Debug.Log("GetActivityVersionError:" + getVersion.error);
            GetData();
        }
    }
    /// <summary>
    /// Same flow as GetActivityVersion for the task file, with its own PlayerPrefs key and a
    /// default stored version of 5.
    /// </summary>
    IEnumerator GetTaskVersion()
    {
        WWW getVersion = new WWW(InterSource.StaticData.MAINURL + "data/xml/TesewanfaXml/taskversion.inf");
        yield return getVersion;
        if (getVersion.error == null)
        {
            int newVersion = 0;
            if (int.TryParse(getVersion.text, out newVersion))
            {
                int oldVersion = PlayerPrefs.GetInt("TaskVersion", 5);
                if (newVersion > oldVersion)
                {
                    WWW fbxt = new WWW(InterSource.StaticData.MAINURL + "data/xml/TesewanfaXml/fbxt.xml");
                    yield return fbxt;
                    if (fbxt.error == null)
                    {
                        Global.WriteBytes(InterSource.StaticData.SavePath + "/cache1/data/xml/TesewanfaXml/fbxt.xml", fbxt.bytes);
                        PlayerPrefs.SetInt("TaskVersion", newVersion);
                    }
                    else
                    {
                        Debug.Log("GetTaskXmlError: " + fbxt.error);
                    }
                }
            }
            GetData();
        }
        else
        {
            Debug.Log("GetTaskVersionError:" + getVersion.error);
            GetData();
        }
    }

    void GetData()
    {
        string Path = string.Empty;
        switch (mType)
        {
            case "每日活动":
                Path = InterSource.StaticData.SavePath + "/cache1/data/xml/TesewanfaXml/rchd.xml";
                break;
            case "日常任务":
                Path = InterSource.StaticData.SavePath + "/cache1/data/xml/TesewanfaXml/fbxt.xml";
                break;
        }
        if (File.Exists(Path))
            Path = "file://" + Path;
        else
            Path = Global.ASSERT_PATH + Path.Substring(Path.LastIndexOf("TesewanfaXml/"));

        StartCoroutine(loadXml(Path));
    }

    IEnumerator loadXml(string Path)
    {
        WWW getData = new WWW(Path);
        yield return getData;
        if (getData.error != null)
        {
            Debug.Log("WWWError: " + getData.error);
        }
        else
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, the parser does not fetch external entities or DTDs named in the
            // document.
            xmlDoc.XmlResolver = null;
            // The bytes are decoded as UTF-8 here, and the exact byte-order-mark-plus-declaration
            // prefix is removed before LoadXml; a file that starts any other way is passed through
            // unchanged.
            string strXml = System.Text.Encoding.UTF8.GetString(getData.bytes, 0, getData.bytes.Length);
            xmlDoc.LoadXml(strXml.Replace("\uFEFF<?xml version=\"1.0\" encoding=\"UTF-8\"?>", string.Empty));

            XmlNodeList nodeList = null;
            try
            {
                // Entries are read from the children of the node named "xml"; the empty catch
                // leaves nodeList null when that lookup throws.
                nodeList = Global.SelectNodeFromXmlDocument(xmlDoc, "xml").ChildNodes;
            }
            catch
            { 
               
            }
            mObjs.Clear();
            // Only child nodes named item become entries; other nodes at that level are skipped.
            foreach (XmlNode xn in nodeList)
            {
                if (xn.Name == "item")
                {
                    TaskActivityParam mObj = new TaskActivityParam();
                    mObj.Type = mType;
                    foreach (XmlNode itemNode in xn.ChildNodes)
                    {
                        switch (itemNode.Name)
                        {
                            case "id":
                                if (!string.IsNullOrEmpty(itemNode.InnerText))
                                {
                                    // TryParse sets ID to 0 when the text is not a whole number.
                                    int.TryParse(itemNode.InnerText, out mObj.ID);
                                }
                                break;
                            case "name":
                                if (!string.IsNullOrEmpty(itemNode.InnerText))
                                {
                                    mObj.Name =itemNode.InnerText;
                                }
                                break;
                            case "name_id":
                                if (!string.IsNullOrEmpty(itemNode.InnerText))
                                {
                                    mObj.NameID = itemNode.InnerText;
                                }
                                break;
                            case "time_state":
                                if (!string.IsNullOrEmpty(itemNode.InnerText))
                                {
                                    mObj.TimeState = itemNode.InnerText;
                                }
                                break;
                            case "time":
                                if (!string.IsNullOrEmpty(itemNode.InnerText))
                                {
                                    mObj.mTime = itemNode.InnerText;
                                }
                                break;
                            case "position":
                                if (!string.IsNullOrEmpty(itemNode.InnerText))
                                {
                                    mObj.GoPos = itemNode.InnerText;
                                }
                                break;
                            case "level":
                                if (!string.IsNullOrEmpty(itemNode.InnerText))
                                {
                                    mObj.Level = itemNode.InnerText;
                                }
                                break;
                            case "reward":
                                if (!string.IsNullOrEmpty(itemNode.InnerText))
                                {
                                    mObj.Drop = itemNode.InnerText;
                                }
                                break;
                            case "desp":
                                if (!string.IsNullOrEmpty(itemNode.InnerText))
                                {
                                    mObj.Desp = itemNode.InnerText;
                                }
                                break;
                        }
                    }
                    mObjs.Add(mObj);
                }
            }
            CreateObjs();
        }
    }

    /// <summary>
    /// Creates entries spaced 252 units apart by list index, hands each one its parsed fields, then
    /// calls SetDate on it.
    /// </summary>
    void CreateObjs()
    {
        for (int i = 0; i < mObjs.Count; i++)
        {
            //根据是否已经打开副本界面进行逻辑上的判断
            if (Global.uiMsgReceive.IsOpenFW)
            {
                GameObject Obj = GameObject.Instantiate(ObjPrefab);
                Obj.name = mObjs[i].ID.ToString();
                Obj.transform.parent = ObjTran;
                Obj.transform.localScale = Vector3.one;
                Obj.transform.localPosition = new Vector3(252 * i, 24, 0f);
                TaskActivityObj _tao = Obj.GetComponent<TaskActivityObj>();

                _tao.Type = mObjs[i].Type;
                _tao.ID = mObjs[i].ID;
                _tao.Name = mObjs[i].Name;
                _tao.NameID = mObjs[i].NameID;
                _tao.TimeState = mObjs[i].TimeState;
                _tao.mTime = mObjs[i].mTime;
                _tao.GoPos = mObjs[i].GoPos;
                _tao.Level = mObjs[i].Level;
                _tao.Drop = mObjs[i].Drop;
                _tao.Desp = mObjs[i].Desp;
                _tao.SetDate();
                
                _tao.mTaskActivityDrag.mTaskActivity = this;
            }
            else
            {
                if (mObjs[i].Name != "符文禁地")
                {
                    GameObject Obj = GameObject.Instantiate(ObjPrefab);
                    Obj.name = mObjs[i].ID.ToString();
                    Obj.transform.parent = ObjTran;
                    Obj.transform.localScale = Vector3.one;
                    // Index 11 is placed at 2520, the x that index 10 would get (252 × 10).
                    if (i == 11)
                    {
                        Obj.transform.localPosition = new Vector3(2520f, 24, 0f);
                    }
                    else
                    {
                        Obj.transform.localPosition = new Vector3(252 * i, 24, 0f);
                    }
                    TaskActivityObj _tao = Obj.GetComponent<TaskActivityObj>();

                    _tao.Type = mObjs[i].Type;
                    _tao.ID = mObjs[i].ID;
                    _tao.Name = mObjs[i].Name;
                    _tao.NameID = mObjs[i].NameID;
                    _tao.TimeState = mObjs[i].TimeState;
                    _tao.mTime = mObjs[i].mTime;
                    _tao.GoPos = mObjs[i].GoPos;
                    _tao.Level = mObjs[i].Level;
                    _tao.Drop = mObjs[i].Drop;
                    _tao.Desp = mObjs[i].Desp;
                    _tao.SetDate();
                    _tao.mTaskActivityDrag.mTaskActivity = this;
                }
            }
        }
        // The panel is reset before the page dots are built, and JiaZai is hidden only here, after
        // a successful parse.
        ReSetDragPanel();
        SetPage();
        Global.uiMsgReceive.JiaZai.SetActive(false);//加载完成结束背景
    }

    /// <summary>
    /// Page count is mObjs.Count / 4 rounded up: 10 items give 2 full pages plus 1 for the
    /// remainder, so 3 dots. The count includes items left out in CreateObjs.
    /// </summary>
    void SetPage()
    {
        if (mObjs.Count % 4 == 0)
        {
            Page = mObjs.Count / 4;
        }
        else
        {
            Page = mObjs.Count / 4 + 1;
        }
        DownPoints.Clear();
        for (int i = 0; i < Page; i++)
        {
            GameObject DownObj = GameObject.Instantiate(PointPrefab);
            DownObj.name = i.ToString();
            DownObj.transform.parent = PointTran;
            DownObj.transform.localScale = Vector3.one;
            DownObj.transform.localPosition = Vector3.zero;
            TaskActivityPoint _tap = DownObj.GetComponent<TaskActivityPoint>();
            _tap.Index = i;
            _tap.Num.text = (i + 1).ToString();

            // Each dot's click calls Page_Click with its own TaskActivityPoint as the single
            // parameter; EventDelegate looks up Page_Click and PlaySound by name, so renaming
            // either breaks the binding.
            EventDelegate ed = new EventDelegate(this, "Page_Click");
            ed.parameters[0] = new EventDelegate.Parameter(_tap);
            EventDelegate.Add(_tap.mButton.onClick, ed);

            EventDelegate ed2 = new EventDelegate(this, "PlaySound");
            EventDelegate.Add(_tap.mButton.onPress, ed2);

            // The first dot starts highlighted, which matches CurPage being set to 0 below.
            if (i == 0)
            {
                _tap.BG.spriteName = "quan_b";
            }
            else
            {
                _tap.BG.spriteName = "quan_a";
            }
            DownPoints.Add(_tap);
        }
        CurPage = 0;
        // The 50-unit spacing is set before Reposition lays out the dots.
        PointGrid.cellWidth = 50;
        PointGrid.Reposition();
    }

    /// <summary>
    /// Sets CurPage from the clicked dot's Index and gives that dot the highlighted sprite,
    /// returning all others to the plain one.
    /// </summary>
    public void Page_Click(object sender)
    {
        if (sender != null)
        {
            TaskActivityPoint _click = (TaskActivityPoint)sender;
            if (_click != null)
            {
                CurPage = _click.Index;
                for (int i = 0; i < DownPoints.Count; i++)
                {
                    if (DownPoints[i].Index == CurPage)
                    {
                        DownPoints[i].BG.spriteName = "quan_b";
                    }
                    else
                    {
                        DownPoints[i].BG.spriteName = "quan_a";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the content position and the clip offset, region and softness to fixed values,
    /// regardless of how far the list was dragged before.
    /// </summary>
    void ReSetDragPanel()
    {
        ObjTran.localPosition = new Vector3(-264, 62, 0);
        ObjPanel.clipOffset = new Vector2(-10, 0);
        ObjPanel.baseClipRegion = new Vector4(374f, -72f, 1000f, 660f);
        ObjPanel.clipSoftness = new Vector2(11, 11);
    }

    /// <summary>
    /// Bound to each page dot's onPress in SetPage.
    /// </summary>
    public void PlaySound()
    {
        Global.OpenCloseSound();
    }
}
