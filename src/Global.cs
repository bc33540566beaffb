using System.Xml;
using UnityEngine;

public delegate void NetLoadDone(object retValue, object param);

/// <summary>Loads a file of the resource server, keeping a copy under StaticData.SavePath/cache1.</summary>
public class NetLoad
{
    public void LoadData(string path, NetLoadDone done, object param)
    {
        throw new System.NotImplementedException("Game core: UI root, message bus, game server stand-in, item icons (ShenLuItem, ZXJLItem)");
    }
}

/// <summary>The game's shared state and helpers.</summary>
public static class Global
{
    public static InterClient mInterClient;
    public static UIMsgReceive uiMsgReceive;
    public static GameObject mUIReceive;
    public static NetLoad netload = new NetLoad();

    /// <summary>The file:// URL of the bundled StreamingAssets folder.</summary>
    public static string ASSERT_PATH
    {
        get { throw new System.NotImplementedException("Game core: UI root, message bus, game server stand-in, item icons (ShenLuItem, ZXJLItem)"); }
    }

    public static Texture2D byte2texture(byte[] bytes)
    {
        throw new System.NotImplementedException("Game core: UI root, message bus, game server stand-in, item icons (ShenLuItem, ZXJLItem)");
    }

    public static Texture2D TextAssetToTexture(string path)
    {
        throw new System.NotImplementedException("Game core: UI root, message bus, game server stand-in, item icons (ShenLuItem, ZXJLItem)");
    }

    public static void WriteBytes(string path, byte[] bytes)
    {
        throw new System.NotImplementedException("Game core: UI root, message bus, game server stand-in, item icons (ShenLuItem, ZXJLItem)");
    }

    public static XmlNode SelectNodeFromXmlDocument(XmlDocument doc, string name)
    {
        throw new System.NotImplementedException("Game core: UI root, message bus, game server stand-in, item icons (ShenLuItem, ZXJLItem)");
    }

    public static void Alert(string text)
    {
        throw new System.NotImplementedException("Game core: UI root, message bus, game server stand-in, item icons (ShenLuItem, ZXJLItem)");
    }

    public static void OpenCloseSound()
    {
        throw new System.NotImplementedException("Game core: UI root, message bus, game server stand-in, item icons (ShenLuItem, ZXJLItem)");
    }

    public static string GetShortNum(int num)
    {
        throw new System.NotImplementedException("Game core: UI root, message bus, game server stand-in, item icons (ShenLuItem, ZXJLItem)");
    }
}
