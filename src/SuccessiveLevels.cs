/*
 * Holds the challenge levels' data and widgets. SuccessiveLevelsManager passes each request on to
 * Global.mInterClient. SuccessiveLevelsInfo turns the server's string into levels and decides
 * which of them are cleared, and each SuccessiveLevelItem uses that to set its state label and to
 * report clicks. A chapter tab first sends a request for its chapter and then calls back, unless
 * it is locked. SuccessiveAnimTexture starts cycling its frames by itself once it has textures.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Sends the challenge levels' requests to the game server.</summary>
public class SuccessiveLevelsManager
{
    private static SuccessiveLevelsManager instance;

    /// <summary>
    /// Creates the manager on the first call and returns that same one on every later call.
    /// </summary>
    public static SuccessiveLevelsManager Instance()
    {
        if (instance == null)
        {
            instance = new SuccessiveLevelsManager();
        }
        return instance;
    }

    /// <summary>-1 asks for the chapter reached.</summary>
    public void ReqSuccessiveLevelsInfo(int chapter)
    {
        Global.mInterClient.ReqSuccessiveLevelsInfo(chapter);
    }

    public void ReqSuccessiveLevelsRule()
    {
        Global.mInterClient.ReqSuccessiveLevelsRule();
    }

    public void ReqSuccessiveLevelsBack()
    {
        Global.mInterClient.ReqSuccessiveLevelsBack();
    }

    public void ReqSuccessiveLevelsFight(int levelId)
    {
        Global.mInterClient.ReqSuccessiveLevelsFight(levelId);
    }
}

/// <summary>A level of a chapter and its boss.</summary>
public class SuccessiveLevelsItem
{
    public int Num;
    public string Name;
    public string BossName;
    public int BossPower;
}

/// <summary>A chapter's state as the server sends it.</summary>
public class SuccessiveLevelsInfo
{
    public int ChapterID;
    public int CurrentChapterID;
    public int CurrentNum;
    public List<SuccessiveLevelsItem> LevelsInfos = new List<SuccessiveLevelsItem>();

    /// <summary>Reads "chapter#reached#current#num_name_boss_power#…".</summary>
    public void ParseMsg(string msg)
    {
        // Example: "2#3#4#1_A_B_900" gives ChapterID 2, CurrentChapterID 3, CurrentNum 4 and one
        // level with Num 1, Name A, BossName B and BossPower 900. A part with fewer than four "_"
        // fields throws, and so does a non-numeric number.
        string[] parts = msg.Split('#');
        ChapterID = int.Parse(parts[0]);
        CurrentChapterID = int.Parse(parts[1]);
        CurrentNum = int.Parse(parts[2]);
        // Clearing the list first means a second parse replaces the levels instead of adding to
        // them.
        LevelsInfos.Clear();
        for (int i = 3; i < parts.Length; i++)
        {
            string[] level = parts[i].Split('_');
            LevelsInfos.Add(new SuccessiveLevelsItem { Num = int.Parse(level[0]), Name = level[1], BossName = level[2], BossPower = int.Parse(level[3]) });
        }
    }

    /// <summary>Cleared levels: those before the current one, or all once the chapter is cleared.</summary>
    public bool IsCleared(SuccessiveLevelsItem item)
    {
        // A CurrentNum of -1 marks the whole chapter cleared. With CurrentNum 3, levels 1 and 2
        // count as cleared and level 3 does not.
        return CurrentNum == -1 || item.Num < CurrentNum;
    }
}

public class SuccessiveRewardInfo
{
    public int Id;
    public int Num;
}

/// <summary>A fight's result.</summary>
public class SuccessiveLevelsResult
{
    public int IsWin;
    public int NextCanChallenge;
    public int CountDowm;
    public int NextLevelsId;
    public int CurrentLevelsId;
    public List<SuccessiveRewardInfo> RewardInfos = new List<SuccessiveRewardInfo>();
}

/// <summary>A chapter's tab: a click on an unlocked one asks for that chapter.</summary>
public class SuccessiveLevelMenu : MonoBehaviour
{
    public UISprite bg;
    public GameObject lockObj;

    private Action<int> callback;
    private int chapter;
    /// <summary>
    /// This is false until IsLock(true) is called, so a new tab accepts clicks.
    /// </summary>
    private bool locked;

    public void AddUIEvent(Action<int> callback, int chapter)
    {
        this.callback = callback;
        this.chapter = chapter;
    }

    void OnClick()
    {
        if (locked)
        {
            return;
        }
        // The request goes out before the callback runs. AddUIEvent must have set the callback
        // before the first click.
        SuccessiveLevelsManager.Instance().ReqSuccessiveLevelsInfo(chapter);
        callback(chapter);
    }

    public void Select()
    {
        bg.spriteName = "xuanzhong";
    }

    public void UnSelect()
    {
        bg.spriteName = "weixuanzhong";
    }

    public void IsLock(bool isLock)
    {
        locked = isLock;
        lockObj.SetActive(isLock);
    }
}

/// <summary>A level of the list: its number, name and state.</summary>
public class SuccessiveLevelItem : MonoBehaviour
{
    public UILabel NumLabel;
    public UILabel NameLabel;
    public UILabel StateLabel;

    private Action<object, bool> callback;
    private SuccessiveLevelsItem item;
    private bool cleared;

    public void Init(Action<object, bool> callback)
    {
        this.callback = callback;
    }

    public void UpdateInfo(SuccessiveLevelsInfo info, int currentNum, SuccessiveLevelsItem item)
    {
        this.item = item;
        cleared = info.IsCleared(item);
        NumLabel.text = "第" + item.Num + "关";
        NameLabel.text = item.Name;
        // Cleared comes first. Otherwise a level is 可挑战 when its Num equals currentNum, or when
        // currentNum is 0 and it is level 1; any other level is 未开启. Cleared is judged by
        // info.CurrentNum, but this test uses the currentNum argument.
        StateLabel.text = cleared ? "已通关" : item.Num == currentNum || (currentNum == 0 && item.Num == 1) ? "可挑战" : "未开启";
    }

    /// <summary>Calls back with the level and whether it is cleared.</summary>
    public void ClickButtonHandle(GameObject go)
    {
        // Before UpdateInfo has run, this passes a null item.
        callback(item, cleared);
    }

    void OnClick()
    {
        ClickButtonHandle(gameObject);
    }
}

/// <summary>The chosen level's boss.</summary>
public class SuccessiveBoosInfo : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel PowerLabel;
    public UILabel StateLabel;

    public void UpdateInfo(SuccessiveLevelsItem item, bool finish)
    {
        NameLabel.text = item.BossName;
        PowerLabel.text = item.BossPower.ToString();
        StateLabel.text = finish ? "已击败" : "未击败";
    }
}

/// <summary>Cycles its textures on its UITexture, one each FrameTime, from when it is first shown.</summary>
public class SuccessiveAnimTexture : MonoBehaviour
{
    public List<Texture2D> AllTexture = new List<Texture2D>();
    public UITexture Texture;
    public float FrameTime = 0.1f;

    private bool playing;
    private int index;
    private float time;

    public void StartAnim()
    {
        playing = true;
        index = 0;
        time = 0;
        // Needs at least one texture, or this index throws.
        Texture.mainTexture = AllTexture[0];
    }

    void Update()
    {
        if (!playing)
        {
            // The first Update that finds textures starts the animation, so callers don't have to
            // call StartAnim.
            if (AllTexture.Count > 0)
            {
                StartAnim();
            }
            return;
        }
        time += Time.deltaTime;
        if (time >= FrameTime)
        {
            // Setting time back to 0 drops any excess. With FrameTime 0.1 and frames of 0.06 s,
            // the switches come at 0.12 s and 0.24 s, not at every 0.1 s.
            time = 0;
            // Wraps back to the first texture; with a single texture it stays on index 0.
            index = (index + 1) % AllTexture.Count;
            Texture.mainTexture = AllTexture[index];
        }
    }
}
