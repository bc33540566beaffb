/*
 * Drives one list row that shows a name, a per-completion reward and a used/maximum count, and can
 * send the player walking or flying to the place stored in eventStr. SetData must run first: it
 * splits eventStr into map, coordinates and target name, and the click handlers read those fields.
 * Walking requests a route from DisplayMap.CrossAutoFindRoad and records the destination in
 * DisplayMap's last-find fields. Flying instead builds an event string for XmlDataParse.
 * OnAddClick opens a window chosen by the row name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;

public class TuJingItem : MonoBehaviour 
{
	/// <summary>
    /// 图鉴名字标签
    /// </summary>
    public UILabel tuJingNameLable=null;

    /// <summary>
    /// 单次奖励标签
    /// </summary>
    public UILabel onceJingYanLable=null;

    /// <summary>
    /// 次数标签
    /// </summary>
    public UILabel ciShuLable=null;

    /// <summary>
    /// 飞行按钮
    /// </summary>
    public GameObject feiXie=null;

    /// <summary>
    /// 增加次数按钮
    /// </summary>
    public GameObject addCiShuBut=null;

    /// <summary>
    /// 图鉴名字
    /// </summary>
    public string tuJingName=string.Empty;

    /// <summary>
    /// 开放等级
    /// </summary>
    public int kaiFangLevel = 0;

    /// <summary>
    /// 单次经验
    /// </summary>
    public int onceJingYan = 0;
    
    /// <summary>
    /// 当前次数
    /// </summary>
    public int nowCiShu = 0;

    /// <summary>
    /// 最大可完成
    /// </summary>
    public int maxCiShu = 1;

    /// <summary>
    /// 事件数据
    /// </summary>
    public string eventStr = string.Empty;

    /// <summary>
    /// UIMsgReceive
    /// </summary>
    private UIMsgReceive mUIMsgReceive=null;

    /// <summary>
    /// 坐标
    /// </summary>
    private int x = 0;
    /// <summary>
    /// When x and y are both 0, eventStr gave no location: the name is not underlined and the go-to
    /// handlers start no travel.
    /// </summary>
    private int y = 0;

    /// <summary>
    /// 地图名
    /// </summary>
    private string mapName = string.Empty;

    /// <summary>
    /// 目标名
    /// </summary>
    private string npcTarget=string.Empty;

    // 寻找目标对象的协程
    private Coroutine findTarget;

    public XmlDataParse gameMainObject = null;

    // 引用
    public  NewFaBao controler;

    private static Dictionary<string, int> pw;

	// Use this for initialization
	void Awake () 
    {
        //从UIReceive获得
        mUIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
	}
	
	void Start() 
    {
	
	}

    void Update()
    {

    }

    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData(NewFaBao faBaoControler)
    {
        //地图数据
        SetMapData();
        
        controler = faBaoControler;
        
        //单次经验
        onceJingYanLable.text = onceJingYan.ToString();

        //名字
        if (x != 0 || y != 0)
        {
            // [u]...[/u] is NGUI underline markup; only rows that have a location are underlined.
            tuJingNameLable.text = "[u]" + tuJingName + "[/u]";

            if (nowCiShu < maxCiShu)
            {
                //飞行
                feiXie.SetActive(false);

                //增加次数
                addCiShuBut.SetActive(false);
            }
            else
            {
                //飞行
                feiXie.SetActive(false);
            }
        }
        else
        {
            tuJingNameLable.text = tuJingName;
        }

        //次数
        ciShuLable.text = nowCiShu.ToString() + "/" + maxCiShu.ToString();
    }

    /// <summary>
    /// 设置地图数据
    /// </summary>
    void SetMapData()
    {
        // The expected format is map*x*y*field*target, and the fourth field is ignored. For
        // example, "A*120*85*0*B" gives map A, x 120, y 85 and target B. Coordinates that are
        // missing stay as they were, and non-numeric ones become 0. An empty eventStr changes
        // nothing.
        if (!string.IsNullOrEmpty(eventStr))
        {
            if (eventStr.Split('*').Length > 0)
            {
                //地图名
                mapName = eventStr.Split('*')[0];
            }
            if (eventStr.Split('*').Length > 1)
            {
                int.TryParse(eventStr.Split('*')[1], out x);
            }
            if (eventStr.Split('*').Length > 2)
            {
                int.TryParse(eventStr.Split('*')[2], out y);
            }
            if (eventStr.Split('*').Length > 4)
            {
                //目标名称
                npcTarget = eventStr.Split('*')[4];
            }
        }
    }

    /// <summary>
    /// 去往点击
    /// </summary>
    public void OnGoClick()
    {
        //移动停止
        if (DisplayMap.mTarget != null)
        {
            // Any current movement and the three auto-task flags are reset before a new route is
            // requested.
            DisplayMap.mTarget.StopMove();
        }
        DisplayMap.mIsDoTask = false;
        DisplayMap.mIsDoingTask = false;
        DisplayMap.mIsCrossAuto = false;


        Debug.Log("npcTarget======="+npcTarget);
		// Travel starts only for a row that has a location and whose count is below its maximum.
		if (x != 0 || y != 0) 
        {
		    if(nowCiShu < maxCiShu)
		    {
		        string target = npcTarget;
		        // For these two targets this walk's target is whichever player stands at (x, y).
		        // If nobody is found yet, the player walks there and the coroutine keeps polling
		        // for that player.
		        if (npcTarget == "武林争霸" || npcTarget == "皇城争霸")
		        {
		            DisplayObjectPlayer player = (DisplayObjectPlayer)DisplayMap.mLayerMid.find_object_position(x, y);
		            if (player != null)
		            {
		                //替换
		                target = player.mName;
		            }
		            else
		            {
		                // In this branch the last-find fields in DisplayMap are left unchanged.
		                DisplayMap.CrossAutoFindRoad(mapName, x, y, npcTarget, 1, false);
		                // The coroutine runs on Global.uiMsgReceive so that polling continues if
		                // this row is disabled or destroyed; a new click stops the earlier one.
		                if (findTarget != null)
		                {
		                    Global.uiMsgReceive.StopCoroutine(findTarget);
		                }
		                findTarget = Global.uiMsgReceive.StartCoroutine(FindTargetObj());
		                return;
		            }
		        }
                // For any other target, target is npcTarget unchanged; after the route request the
                // destination is stored in DisplayMap's last-find fields.
                DisplayMap.CrossAutoFindRoad(mapName, x, y, target, 1, false);

                DisplayMap.mLastFindMap = mapName;
                DisplayMap.mLastFindMapX = x;
                DisplayMap.mLastFindMapY = y;
                DisplayMap.mLastFindTargetName = target;
		    }
		}
        // A row with a location whose count has reached its maximum shows an alert instead of
        // travelling.
        if (x != 0 || y != 0)
        {
            if (nowCiShu >= maxCiShu)
            {
                Global.Alert("次数不足，请添加");
            }
        }
        
        //刷新
        OnAddClick();
	}


    /// <summary>
    /// 寻找目标对象
    /// </summary>
    /// <returns></returns>
    IEnumerator FindTargetObj()
    {
        DisplayObjectPlayer player = null;
        // Polls once per second until a player is at (x, y), or until this row starts another
        // search.
        while (true)
        {
            player = (DisplayObjectPlayer)DisplayMap.mLayerMid.find_object_position(x, y);
            if (player != null)
            {
                string name = player.mName;
                // On a map whose id contains "tc", the current map id replaces the parsed map name
                // before the route is requested.
                if (Global.mInterClient.mMap.mMap_ID.Contains("tc"))
                {
                    mapName = Global.mInterClient.mMap.mMap_ID;
                }
                DisplayMap.CrossAutoFindRoad(mapName, x, y, name, 1, false);
                yield break;
            }
            yield return new WaitForSeconds(1);
        }
    }



    /// <summary>
    /// 飞行点击
    /// </summary>
    public void OnFeiXieClick()
    {
        //移动停止
        if (DisplayMap.mTarget != null)
        {
            DisplayMap.mTarget.StopMove();
        }
        DisplayMap.mIsDoTask = false;
        DisplayMap.mIsDoingTask = false;
        DisplayMap.mIsCrossAuto = false;


        if (npcTarget == string.Empty)
        {
            // The fly command has the form "event:fly_map_x_y", and "_target" is appended when a
            // target name exists; for example, map A at 120,85 with target B gives
            // "event:fly_A_120_85_B".
            XmlDataParse.mInstance.mFlyButtonData = "event:fly_" + mapName + "_" + x.ToString() + "_" + y.ToString();
        }
        else
        {
            XmlDataParse.mInstance.mFlyButtonData = "event:fly_" + mapName + "_" + x.ToString() + "_" + y.ToString() + "_" + npcTarget;
        }
        DisplayMap.mLastFindMap = mapName;
        DisplayMap.mLastFindMapX = x;
        DisplayMap.mLastFindMapY = y;
        DisplayMap.mLastFindTargetName = npcTarget;
        DisplayMap.mWalk = 1;
        mUIMsgReceive._xmlDataParse.mFlyButtonState = 1;
        mUIMsgReceive._xmlDataParse.Click_FlyButton();
	}

    /// <summary>
    /// 增加点击
    /// </summary>
    public void OnAddClick()
    {
        // Picks an action from the row name. Boss rows open the "BOSS" window with argument 0, 1
        // or 2, and "每日充值" opens the recharge window. "商城消费" requests the shop list and sets page
        // 0 directly. Any other name does nothing.
        FullShieldWindowMsg msgFullShield = null;
        InterSource.Msgparam msgPara = new InterSource.Msgparam();
        Debug.Log("tuJingName======="+tuJingName);
        switch (tuJingName)
        {
            case "击杀精英boss":
            case "击杀地图boss":
            //弹窗
                msgFullShield = new FullShieldWindowMsg("BOSS", null, 0);
                msgPara = new InterSource.Msgparam((int)InterSource.SOURCEUI.CTRL_UI, 0, msgFullShield);
                break;
            case "击杀世界boss":
                msgFullShield = new FullShieldWindowMsg("BOSS", null, 1);
                msgPara = new InterSource.Msgparam((int)InterSource.SOURCEUI.CTRL_UI, 0, msgFullShield);
                break;
            case "击杀VIPboss":
                msgFullShield = new FullShieldWindowMsg("BOSS", null, 2);
                msgPara = new InterSource.Msgparam((int)InterSource.SOURCEUI.CTRL_UI, 0, msgFullShield);
                break;
            case "商城消费":
                Global.mInterClient.VcoinShopList(0, 0);
                Mall.SetCurPage(0);
                break;
            case "每日充值":
                msgFullShield = new FullShieldWindowMsg("充值", null, null);
                msgPara = new InterSource.Msgparam((int)InterSource.SOURCEUI.CTRL_UI, 0, msgFullShield);
                break;
        }

        // Only the cases that built a window message send it; the shop case has already acted
        // directly.
        if (msgFullShield != null)
        {
            Global.uiMsgReceive.uiToui(msgPara);
        }
	}
}
