/*
 * Shows a chapter menu and a scrolling column of level entries for a chapter-based challenge mode,
 * driven by dispatcher messages. On start it registers two listeners, asks the manager for level
 * data and turns on the JiaZai object. When the info message arrives, the parsed data selects and
 * locks chapter menus, rebuilds the level column and hides JiaZai again. Level entries come from
 * two object pools, one per prefab, so odd-numbered levels sit at the left x and even-numbered
 * ones at the right x. After each rebuild the scroll bar is reset, and LateUpdate keeps its value
 * at or below a cap chosen from the player's progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class SuccessiveLevelsPanel : MonoBehaviour
{
    public SuccessiveLevelMenu[] LevelMenuItem;
    public UISprite ChallengeButton;//挑战按钮
    public UISprite RuleButton;//规则按钮
    public Transform leveltransform;
    public SuccessiveLevelItem SuccessiveLevelItemPrefabL;
    public SuccessiveLevelItem SuccessiveLevelItemPrefabR;
    public UITexture BossTexture;
    public UILabel BossName;
    public SuccessiveBoosInfo SuccessiveBoosInfoFun;
    public UIScrollBar ScrollBar;
    public UIScrollView DragScrollView;
    
    private int currentNum = 0;
    /// <summary>
    /// Filled by ParseMsg on each info message and read by Updateinfo for the level list and the
    /// progress numbers.
    /// </summary>
    private SuccessiveLevelsInfo successiveLevelsInfo = new SuccessiveLevelsInfo();
    private float LeftPosx = 25, RightPosx = 333;
    
    /// <summary>
    /// Left-column pool: m_objectStack holds hidden idle entries and m_objectStackUsing holds the
    /// ones shown by the current build. New, Pop and Create add to the in-use queue, and RecycleAll
    /// drains it into the idle queue; the R pair does the same for the right prefab.
    /// </summary>
    Queue<SuccessiveLevelItem> m_objectStack = new Queue<SuccessiveLevelItem>();
    Queue<SuccessiveLevelItem> m_objectStackUsing = new Queue<SuccessiveLevelItem>();
    
    Queue<SuccessiveLevelItem> m_objectStackR = new Queue<SuccessiveLevelItem>();
    Queue<SuccessiveLevelItem> m_objectStackUsingR = new Queue<SuccessiveLevelItem>();

    void Awake()
    {
        // Menus are registered with 1-based indexes, so MenuClickCallback receives i + 1 and
        // subtracts one again.
        for (int i = 0; i < LevelMenuItem.Length; i++)
        {
            LevelMenuItem[i].AddUIEvent(MenuClickCallback, i + 1);
        }
    }

    void Start()
    {
        AFEngine.MsgDispatch.AddListener(AFEngine.MsgHandlerType.MsgTypeSuccessiveLevelsInfo, UpdateMsgCallback);
        AFEngine.MsgDispatch.AddListener(AFEngine.MsgHandlerType.MsgTypeSuccessiveLevelsRule, RuleMsgCallback);
        UIEventListener.Get(RuleButton.gameObject).onClick = RuleButtonHandle;
        // The request is paired with JiaZai being switched on below; UpdateMsgCallback switches it
        // off once the reply is parsed.
        SuccessiveLevelsManager.Instance().ReqSuccessiveLevelsInfo(-1);
        UIMsgReceive.instance.JiaZai.SetActive(true);
    }

    /// <summary>
    /// Selects the menu at index - 1 and unselects all others; an index of 0 or beyond the array
    /// length leaves every menu unselected.
    /// </summary>
    public void MenuClickCallback(int index)
    {
        for (int i = 0; i < LevelMenuItem.Length; i++)
        {
            if (i == index - 1)
            {
                LevelMenuItem[i].Select();
                
            }
            else
            {
                LevelMenuItem[i].UnSelect();
            }
        }
    }
    
    void RuleButtonHandle(GameObject obj)
    {
        SuccessiveLevelsManager.Instance().ReqSuccessiveLevelsRule();
    }
    private void UpdateMsgCallback(object param)
    {
        string info = (string)param;
        successiveLevelsInfo.ParseMsg(info);
        MenuClickCallback(successiveLevelsInfo.ChapterID);
        for (int i = 0; i < LevelMenuItem.Length; i++)
        {
            // A menu unlocks when its zero-based position is below CurrentChapterID, and every
            // menu unlocks when CurrentChapterID is -1; with CurrentChapterID 3, menus 0 to 2
            // unlock and the rest lock.
            if (i < successiveLevelsInfo.CurrentChapterID || successiveLevelsInfo.CurrentChapterID == -1)
            {
                LevelMenuItem[i].IsLock(false);
                
            }
            else
            {
                LevelMenuItem[i].IsLock(true);
            }
        }
        
        Updateinfo();
        UIMsgReceive.instance.JiaZai.SetActive(false);
    }

    void Updateinfo()
    {
        // Returning all shown entries to both pools first means each refresh reuses hidden objects
        // instead of leaving the previous build on screen.
        RecycleAll();
        RecycleAllR();
        int type = -1;
        int namePos = successiveLevelsInfo.LevelsInfos.Count - 1;
        int currentNum = successiveLevelsInfo.CurrentNum;
        if (currentNum == 0)
        {
            // When progress is 0, the loop starts at index 2, so only the first three entries are
            // considered.
            namePos = 2;
        }
        // Counts down from the last index, skipping an entry whose Num is above 3 and above
        // currentNum + 1 while progress is not -1. With currentNum 4, Nums 1 to 5 pass and 6
        // onward are skipped; Nums up to 3 never fail this test.
        for (int i = namePos; i >= 0; i--)
        {
            if (successiveLevelsInfo.LevelsInfos[i].Num > 3 && currentNum != -1 && successiveLevelsInfo.LevelsInfos[i].Num > currentNum + 1)
            {
                continue;
            }
            if (successiveLevelsInfo.LevelsInfos[i].Num % 2 == 1)
            {
                type = 1;
            }
            else
            {
                type = 2;
            }
            SuccessiveLevelItem temp;
            if (type == 1)
            {
                temp = New();
                // Index currentNum - 1 lands at y 110 and each index step moves 175 units: with
                // currentNum 5, index 4 gets 110, index 3 gets -65 and index 5 gets 285.
                temp.transform.localPosition = new Vector3(LeftPosx, 110 - 175 * (currentNum - i - 1), 0);
            }
            else
            {
                temp = NewR();
                temp.transform.localPosition = new Vector3(RightPosx, 110 - 175 * (currentNum - i - 1), 0);
            }
            

            temp.UpdateInfo(successiveLevelsInfo,currentNum, successiveLevelsInfo.LevelsInfos[i]);
            if (successiveLevelsInfo.LevelsInfos[i].Num == currentNum)
            {
                // The entry whose Num equals progress receives the initial click. With progress 0
                // it is index 0, which the countdown loop reaches last; with progress -1 it is the
                // entry at namePos, the last in the list.
                temp.ClickButtonHandle(null);
            }
            else if (currentNum == 0)//没打过第一场 
            {
                if (i == 0)//第一场传入0先让0点击
                {
                    temp.ClickButtonHandle(null);
                }
            }
            else if (currentNum == -1)//全部通关
            {
                if (i == namePos)
                {
                    temp.ClickButtonHandle(null);
                }
            }
        }
        // Caps the scroll at 0.16 while CurrentChapterID is not above the shown ChapterID and
        // progress is 0 to 2; otherwise the bar may move over its full range.
        if (successiveLevelsInfo.CurrentChapterID <= successiveLevelsInfo.ChapterID && currentNum < 3 && currentNum != -1)
        {
            barValue = 0.16f;
        }
        else
        {
            barValue = 1;
        }
        // Invoke looks the method up by its string name 0.1 s later, so renaming ScrollBarDelta
        // breaks this call silently.
        Invoke("ScrollBarDelta", 0.1f);
    }
    void ScrollBarDelta()
    {
        // Assigning 0.1 before 0 makes the final assignment a change of value even when the bar
        // already reads 0; ForceUpdate then applies it at once.
        ScrollBar.value = 0.1f;
        ScrollBar.value = 0f;
        ScrollBar.ForceUpdate();
    }
    float barValue;
    /// <summary>
    /// Runs every frame after Update, so any drag that pushes the bar above barValue is pulled back
    /// to the cap.
    /// </summary>
    void LateUpdate()
    {
        if (ScrollBar.value > barValue)
            ScrollBar.value = barValue;
    }
    /// <summary>
    /// Handed to each entry through Init; the entry passes back its level data and a finished flag,
    /// which the boss info view displays.
    /// </summary>
    void UpdateBossInfo(object param,bool finish)
    {

        SuccessiveLevelsItem item = (SuccessiveLevelsItem)param;
        SuccessiveBoosInfoFun.UpdateInfo(item, finish);
    }
    void RuleMsgCallback(object param)
    {
        string info = (string)param;
        Global.uiMsgReceive.HelpPanel.ShowHelp("勇闯天关规则", info, 98, "Default", 792, 412);
    }

    private void OnDestroy()
    {
        AFEngine.MsgDispatch.RemoveListener(AFEngine.MsgHandlerType.MsgTypeSuccessiveLevelsInfo, UpdateMsgCallback);
        AFEngine.MsgDispatch.RemoveListener(AFEngine.MsgHandlerType.MsgTypeSuccessiveLevelsRule, RuleMsgCallback);
    }

    #region  LeftData
    /// <summary>
    /// Reuses an idle left entry when one is queued, otherwise instantiates one; both paths enqueue
    /// it as in use so RecycleAll can find it.
    /// </summary>
    public SuccessiveLevelItem New()
    {
        if (m_objectStack.Count > 0)
        {
            return Pop();
        }
        return Create();
    }

    SuccessiveLevelItem Create()
    {
        SuccessiveLevelItem item = GameObject.Instantiate(SuccessiveLevelItemPrefabL);
        // Setting transform.parent keeps world scale, so localScale is reset to one afterwards to
        // keep the prefab's size under leveltransform.
        item.gameObject.transform.parent = leveltransform;
        item.gameObject.transform.localScale = Vector3.one;
        item.Init(UpdateBossInfo);
        item.gameObject.SetActive(true);
        m_objectStackUsing.Enqueue(item);
        return item;
    }

    SuccessiveLevelItem Pop()
    {
        SuccessiveLevelItem item = m_objectStack.Dequeue();
        item.gameObject.SetActive(true);
        m_objectStackUsing.Enqueue(item);
        return item;
    }

    public void Recycle(SuccessiveLevelItem obj)
    {
        m_objectStack.Enqueue(obj);
        obj.gameObject.SetActive(false);
    }

    /// <summary>
    /// Recycle only adds to the idle queue, so the in-use queue is cleared afterwards; without
    /// that, the next rebuild would recycle the same entries twice.
    /// </summary>
    public void RecycleAll()
    {
        foreach (var item in m_objectStackUsing)
        {
            Recycle(item);
        }
        m_objectStackUsing.Clear();
    }

    /// <summary>
    /// Empties only the idle queue; the hidden objects stay in the scene under leveltransform.
    /// </summary>
    public void ReleaseAll()
    {
        m_objectStack.Clear();
    }


    #endregion


    #region RightData

    /// <summary>
    /// Right-column counterpart of New, drawing from the R queues and the right prefab.
    /// </summary>
    public SuccessiveLevelItem NewR()
    {
        if (m_objectStackR.Count > 0)
        {
            return PopR();
        }
        return CreateR();
    }

    SuccessiveLevelItem CreateR()
    {
        SuccessiveLevelItem item = GameObject.Instantiate(SuccessiveLevelItemPrefabR);
        item.gameObject.transform.parent = leveltransform;
        item.gameObject.transform.localScale = Vector3.one;
        item.Init(UpdateBossInfo);
        item.gameObject.SetActive(true);
        m_objectStackUsingR.Enqueue(item);
        return item;
    }

    SuccessiveLevelItem PopR()
    {
        SuccessiveLevelItem item = m_objectStackR.Dequeue();
        item.gameObject.SetActive(true);
        m_objectStackUsingR.Enqueue(item);
        return item;
    }

    public void RecycleR(SuccessiveLevelItem obj)
    {
        m_objectStackR.Enqueue(obj);
        obj.gameObject.SetActive(false);
    }

    public void RecycleAllR()
    {
        foreach (var item in m_objectStackUsingR)
        {
            RecycleR(item);
        }
        m_objectStackUsingR.Clear();
    }

    public void ReleaseAllR()
    {
        m_objectStackR.Clear();
    }
    #endregion
}
