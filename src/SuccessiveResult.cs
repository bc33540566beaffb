/*
 * Shows the win or fail result of one challenge level, lists the reward items and counts down to
 * an automatic continue. Awake loads the animation frames and resets the view to hidden. SetDate
 * must then receive the server result: it sets the branch flags and the countdown, and schedules
 * ShowPanel one second later to reveal the panel and build the reward grid. Update drives both the
 * looping selection sprite and the once-per-second countdown, and when the count runs out it takes
 * the same path as the Next or Back button. Every exit handler sends a request to the manager and
 * destroys this object, whose OnDestroy frees unused assets.
 */
using UnityEngine;
using System.Collections.Generic;
using InterMsg;

public class SuccessiveResult : MonoBehaviour
{
    public Transform Win;
    public Transform Fail;
    public Transform WinNext;
    public Transform WinNoNext;
    public Shader Item_Shader;
    public UILabel CountLabel;
    public UILabel BackCountLable;//退出倒计时应"返回"字样同步
    public UILabel BackCountLableNo;
    public UISprite SelectedEffect;
    public GameObject ItemPrefab;
    public GameObject Partycle;
    public Transform ItemTran;
    public int AnimCount = 1;
    public SuccessiveAnimTexture Anim1;
    public SuccessiveAnimTexture Anim2;
    public SuccessiveAnimTexture Anim3;

    /// <summary>
    /// Frame number 1 to 4 of the selection sprite, turned into the names "0001" to "0004" in
    /// Update.
    /// </summary>
    private int SelectedState = 1;
    private float mTime = 0.0f;//计时器
    private float sTime = 0.0f;//1秒计时器

    /// <summary>
    /// Seconds left before the automatic action; holds 8 until SetDate replaces it with the
    /// server's countdown.
    /// </summary>
    private int mCount = 8;
    /// <summary>
    /// Replaced in ShowPanel on a win with the panel's starting render queue plus one.
    /// </summary>
    private int depth = 3003;
    private Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();
    private UIPanel mPanel;
    private UIGrid mGrid;
    private List<RewardItem> Items = new List<RewardItem>();

    private SuccessiveLevelsResult serverResultInfo;
    /// <summary>
    /// Both flags use 1 for yes; they are copied from the server result so Update can pick the
    /// automatic action without reading serverResultInfo.
    /// </summary>
    private int IsWin = 1;
    private int HaveNextLevel = 1;

    void Awake()
    {
        // Fetched before Init, because Init ends by setting this panel's alpha to 0 to hide it
        // until ShowPanel.
        mPanel = GetComponent<UIPanel>();
        Anim1.AllTexture.Add(Global.TextAssetToTexture("tongguan/guang/0"));
        Anim2.AllTexture.Add(Global.TextAssetToTexture("tongguan/logo/0"));
        Anim2.AllTexture.Add(Global.TextAssetToTexture("tongguan/logo/1"));
        Anim2.AllTexture.Add(Global.TextAssetToTexture("tongguan/logo/2"));
        Anim2.AllTexture.Add(Global.TextAssetToTexture("tongguan/logo/3"));
        Anim2.AllTexture.Add(Global.TextAssetToTexture("tongguan/logo/4"));
        Anim3.AllTexture.Add(Global.TextAssetToTexture("tongguan/lizi/0"));
        Anim3.AllTexture.Add(Global.TextAssetToTexture("tongguan/lizi/1"));
        Anim3.AllTexture.Add(Global.TextAssetToTexture("tongguan/lizi/2"));
        Anim3.AllTexture.Add(Global.TextAssetToTexture("tongguan/lizi/3"));
        Init();
    }

    void Start()
    {
        CountLabel.text = "(8s)";
        Partycle.SetActive(false);
    }

    void Update()
    {
        // The selection animation runs only after SetDate assigns an atlas; Init clears it, so
        // until then the sprite does not change.
        if (SelectedEffect.atlas != null)
        {
            mTime += Time.deltaTime;
            if (mTime >= UIMsgReceive.instance.SelectedEffectTime)
            {
                mTime = 0f;
                // Cycles 1, 2, 3, 4, 1 and so on, one step each time the shared SelectedEffectTime
                // interval passes.
                SelectedState++;
                if (SelectedState > 4)
                {
                    SelectedState = 1;
                }
                SelectedEffect.spriteName = "000" + SelectedState;
            }
        }
       
        // One-second tick; the counter is decremented before it is shown, so with a countdown of 3
        // the labels read 2s, 1s and 0s, and the automatic action fires on the fourth tick.
        sTime += Time.deltaTime;
        if (sTime >= 1.0f)
        {
            sTime = 0f;
            mCount--;
            if (mCount < 0)
            {
                mCount = 0;
                CountLabel.text = string.Empty;
                BackCountLable.text = string.Empty;
                BackCountLableNo.text = string.Empty;
                // On a win with a next level the timeout continues like NextClick; any other
                // result goes back like BackClick. Passing null works because neither handler
                // reads its argument.
                if (IsWin == 1)
                {
                    if (HaveNextLevel == 1)
                    {
                        NextClick(null);
                    }
                    else
                    {
                        BackClick(null);
                    }
                }
                else
                {
                    BackClick(null);
                }
            }
            else
            {
                CountLabel.text = "(" + mCount + "s)";
                BackCountLable.text = "(" + mCount + "s)";
                BackCountLableNo.text = "(" + mCount + "s)";
            }
        }
    }

    /// <summary>
    /// Must be called before ShowPanel runs, since ShowPanel reads serverResultInfo; it is also
    /// where the selection effect gets its atlas.
    /// </summary>
    public void SetDate(SuccessiveLevelsResult resultInfo)
    {
        if (mPanel == null)
        {
            mPanel = GetComponent<UIPanel>();
        }
        SelectedEffect.atlas = UIMsgReceive.instance.SelectedEffect;
        serverResultInfo = resultInfo;
        IsWin = serverResultInfo.IsWin;
        HaveNextLevel = serverResultInfo.NextCanChallenge;
        mCount = serverResultInfo.CountDowm;
        if (serverResultInfo.IsWin == 1)
        {
            Win.gameObject.SetActive(true);
            // HaveNextLevel 0 shows the win view without a next-level part; any other value shows
            // the next-level variant.
            if (HaveNextLevel == 0)//已经是最后一关
            {
                WinNoNext.gameObject.SetActive(true);
                WinNext.gameObject.SetActive(false);
            }
            else//还有下一关
            {
                WinNoNext.gameObject.SetActive(false);
                WinNext.gameObject.SetActive(true);
            }
            
            Fail.gameObject.SetActive(false);
        }
        else
        {
            Win.gameObject.SetActive(false);
            Fail.gameObject.SetActive(true);
            WinNoNext.gameObject.SetActive(false);
        }
        // Invoke finds the method by its string name, so ShowPanel must keep that name.
        Invoke("ShowPanel", 1f);
    }

    void ShowPanel()
    {
        UIMsgReceive.instance.PanelOut(true, false);
        InterSource.Msgparam msg = new InterSource.Msgparam(1, 1);
        UIMsgReceive.instance.uiToui(msg);
        mPanel.alpha = 1f;
        if (serverResultInfo.IsWin == 1)
        {
            Anim2.StartAnim();
            Partycle.SetActive(true);
            UIPanel mPanel = gameObject.GetComponent<UIPanel>();
            depth = mPanel.startingRenderQueue + 1;
            BackCountLable.gameObject.SetActive(false);
            CountLabel.gameObject.SetActive(true);
        }
        else
        {
            Partycle.SetActive(false);
            BackCountLable.gameObject.SetActive(true);
            CountLabel.gameObject.SetActive(false);
        }
        // Reward objects are created only when the list is not empty; with no rewards, the grid is
        // left untouched.
        int rewardCount = serverResultInfo.RewardInfos.Count;

        if (rewardCount > 0)
        {
            mGrid = ItemTran.GetComponent<UIGrid>();
            for (int i = 0; i < rewardCount; i++)
            {
                GameObject item = GameObject.Instantiate(ItemPrefab);
                item.transform.parent = ItemTran;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
                RewardItem rItem = item.GetComponent<RewardItem>();
                rItem.AutoSetData(serverResultInfo.RewardInfos[i].Id, serverResultInfo.RewardInfos[i].Num.ToString(), null);
            }
            // Up to 10 rewards fit one line; above that the line length is half the count, rounded
            // up, so 15 rewards give 8 per line.
            if (rewardCount < 11)
            {
                mGrid.maxPerLine = 10;
            }
            else if(rewardCount%2==0){
                mGrid.maxPerLine = rewardCount/2;
            }
            else
            {
                mGrid.maxPerLine = rewardCount / 2 +1;
            }
            // More rewards shrink the whole grid and raise cell height: up to 20 at full size, 21
            // to 30 at 0.65, 31 to 60 at 0.5, and more than 60 at 0.3.
            if (rewardCount < 21)
            {
                ItemTran.localScale = Vector3.one;
                mGrid.cellHeight = 110f;
            }
            else if (rewardCount > 20 && rewardCount < 31)
            {
                ItemTran.localScale = new Vector3(0.65f, 0.65f, 1f);
                mGrid.cellHeight = 130f;
            }
            else if (rewardCount > 30 && rewardCount < 61)
            {
                ItemTran.localScale = new Vector3(0.5f, 0.5f, 1f);
                mGrid.cellHeight = 140f;
            }
            else
            {
                ItemTran.localScale = new Vector3(0.3f, 0.3f, 1f);
                mGrid.cellHeight = 160f;
            }
            // The grid is laid out 0.1 s after the reward objects are instantiated, through a
            // by-name Invoke.
            Invoke("Reposition", 0.1f);
        }
    }

    private void Init()
    {
        // Destroys every child of ItemTran except the one named "Selected", so only that marker is
        // left before rewards are added.
        foreach (Transform obj in ItemTran)
        {
            if (obj.name != "Selected")
            {
                Destroy(obj.gameObject);
            }
        }
        SelectedEffect.atlas = null;
        SelectedEffect.gameObject.SetActive(false);
        mTime = 0f;
        SelectedState = 1;
        ItemMat.Clear();
        Items.Clear();
        serverResultInfo = null;
        mPanel.alpha = 0f;
    }

    public void BackClick(GameObject obj)
    {
        SuccessiveLevelsManager.Instance().ReqSuccessiveLevelsBack();
        Destroy(gameObject);
    }

    public void NextClick(GameObject obj)
    {
        // A NextLevelsId of -1 means there is no next level to request, so the player gets an
        // alert and is sent back instead.
        if (serverResultInfo.NextLevelsId != -1)
        {
            SuccessiveLevelsManager.Instance().ReqSuccessiveLevelsFight(serverResultInfo.NextLevelsId);
            Destroy(gameObject);
        }
        else
        {
            Global.Alert("已完成所有关卡！");
            SuccessiveLevelsManager.Instance().ReqSuccessiveLevelsBack();
            Destroy(gameObject);
        }
    }

    public void AgainClick(GameObject obj)
    {
        // Replays the same level by requesting a fight with CurrentLevelsId.
        SuccessiveLevelsManager.Instance().ReqSuccessiveLevelsFight(serverResultInfo.CurrentLevelsId);
        Destroy(gameObject);
    }

    void Reposition() { mGrid.Reposition(); }

    void OnDestroy()
    {
        // Unloads assets no longer referenced once this view is gone, then forces a garbage
        // collection; both run each time a result view is destroyed.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public void PlaySound()
    {
        Global.OpenCloseSound();
    }
}
