using UnityEngine;

/// <summary>Runs the links of the game's texts, such as "event:fly_<map>_<x>_<y>[_<target>]".</summary>
public class XmlDataParse : MonoBehaviour
{
    public static XmlDataParse mInstance;

    public string mFlyButtonData = string.Empty;
    public int mFlyButtonState;

    private const string FLY = "event:fly_";

    void Awake()
    {
        mInstance = this;
    }

    /// <summary>
    /// Flies the player to the map and cell that mFlyButtonData names, once the fly button's state is
    /// set to 1.
    /// </summary>
    public void Click_FlyButton()
    {
        if (mFlyButtonState != 1)
        {
            return;
        }
        mFlyButtonState = 0;
        string[] parts = mFlyButtonData.Substring(FLY.Length).Split('_');
        Global.mInterClient.ReqFly(parts[0], int.Parse(parts[1]), int.Parse(parts[2]));
    }

    /// <summary>Runs a link of a text.</summary>
    public void ParseLinkText(string link, string param, bool fromTask, int index)
    {
        if (link.StartsWith(FLY))
        {
            mFlyButtonData = link;
            mFlyButtonState = 1;
            Click_FlyButton();
            return;
        }
        Debug.LogWarning("Unknown link " + link);
    }
}
