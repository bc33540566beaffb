using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Sends the challenge levels' requests to the game server.</summary>
public class SuccessiveLevelsManager
{
    public static SuccessiveLevelsManager Instance()
    {
        throw new NotImplementedException("Challenge levels (SuccessiveLevelsPanel, SuccessiveResult)");
    }

    public void ReqSuccessiveLevelsInfo(int chapter)
    {
        throw new NotImplementedException("Challenge levels (SuccessiveLevelsPanel, SuccessiveResult)");
    }

    public void ReqSuccessiveLevelsRule()
    {
        throw new NotImplementedException("Challenge levels (SuccessiveLevelsPanel, SuccessiveResult)");
    }

    public void ReqSuccessiveLevelsBack()
    {
        throw new NotImplementedException("Challenge levels (SuccessiveLevelsPanel, SuccessiveResult)");
    }

    public void ReqSuccessiveLevelsFight(int levelId)
    {
        throw new NotImplementedException("Challenge levels (SuccessiveLevelsPanel, SuccessiveResult)");
    }
}

public class SuccessiveLevelsItem
{
    public int Num;
}

/// <summary>A chapter's state as the server sends it.</summary>
public class SuccessiveLevelsInfo
{
    public int ChapterID;
    public int CurrentChapterID;
    public int CurrentNum;
    public List<SuccessiveLevelsItem> LevelsInfos = new List<SuccessiveLevelsItem>();

    public void ParseMsg(string msg)
    {
        throw new NotImplementedException("Challenge levels (SuccessiveLevelsPanel, SuccessiveResult)");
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

public class SuccessiveLevelMenu : MonoBehaviour
{
    public void AddUIEvent(Action<int> callback, int chapter)
    {
        throw new NotImplementedException("Challenge levels (SuccessiveLevelsPanel, SuccessiveResult)");
    }

    public void Select()
    {
        throw new NotImplementedException("Challenge levels (SuccessiveLevelsPanel, SuccessiveResult)");
    }

    public void UnSelect()
    {
        throw new NotImplementedException("Challenge levels (SuccessiveLevelsPanel, SuccessiveResult)");
    }

    public void IsLock(bool isLock)
    {
        throw new NotImplementedException("Challenge levels (SuccessiveLevelsPanel, SuccessiveResult)");
    }
}

public class SuccessiveLevelItem : MonoBehaviour
{
    public void Init(Action<object, bool> callback)
    {
        throw new NotImplementedException("Challenge levels (SuccessiveLevelsPanel, SuccessiveResult)");
    }

    public void UpdateInfo(SuccessiveLevelsInfo info, int currentNum, SuccessiveLevelsItem item)
    {
        throw new NotImplementedException("Challenge levels (SuccessiveLevelsPanel, SuccessiveResult)");
    }

    public void ClickButtonHandle(GameObject go)
    {
        throw new NotImplementedException("Challenge levels (SuccessiveLevelsPanel, SuccessiveResult)");
    }
}

public class SuccessiveBoosInfo : MonoBehaviour
{
    public void UpdateInfo(SuccessiveLevelsItem item, bool finish)
    {
        throw new NotImplementedException("Challenge levels (SuccessiveLevelsPanel, SuccessiveResult)");
    }
}

/// <summary>Cycles its textures on its UITexture.</summary>
public class SuccessiveAnimTexture : MonoBehaviour
{
    public List<Texture2D> AllTexture = new List<Texture2D>();

    public void StartAnim()
    {
        throw new NotImplementedException("Challenge levels (SuccessiveLevelsPanel, SuccessiveResult)");
    }
}
