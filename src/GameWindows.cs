using UnityEngine;

/// <summary>The menu windows' frame, with their title.</summary>
public class AfMenuController : MonoBehaviour
{
    public static AfMenuController Instance;

    public UILabel title;

    void Awake()
    {
        Instance = this;
    }

    public static void InstanceSetTitle(string title)
    {
        Instance.title.text = title;
    }
}

public static class LeiShenWindow
{
    /// <summary>Whether the game runs on a phone.</summary>
    public static bool IsMobile()
    {
        return Application.isMobilePlatform;
    }
}

/// <summary>The shop, which is not in these scripts.</summary>
public static class Mall
{
    public static int CurPage;

    public static void SetCurPage(int page)
    {
        CurPage = page;
    }
}

public class NewFaBao : MonoBehaviour { }

public delegate void openJiFenShop();
