using System.Collections;
using System.IO;
using System.Xml;
using UnityEngine;
using InterSource;

public delegate void NetLoadDone(object retValue, object param);

/// <summary>Loads a file of the resource server, keeping a copy under StaticData.SavePath/cache1.</summary>
public class NetLoad
{
    /// <summary>Calls back on a later frame with the file's bytes, or null when it can't be had.</summary>
    public void LoadData(string path, NetLoadDone done, object param)
    {
        Global.uiMsgReceive.StartCoroutine(Load(path, done, param));
    }

    private IEnumerator Load(string path, NetLoadDone done, object param)
    {
        string cache = StaticData.SavePath + "/cache1/" + path;
        bool cached = File.Exists(cache);
        WWW www = new WWW(cached ? "file://" + cache : StaticData.MAINURL + path);
        yield return www;
        if (www.error != null)
        {
            done(null, param);
            yield break;
        }
        if (!cached)
        {
            Global.WriteBytes(cache, www.bytes);
        }
        done(www.bytes, param);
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
        get { return "file://" + Application.streamingAssetsPath + "/"; }
    }

    /// <summary>A texture of the image, null when the bytes are no image.</summary>
    public static Texture2D byte2texture(byte[] bytes)
    {
        Texture2D texture = new Texture2D(2, 2);
        return texture.LoadImage(bytes) ? texture : null;
    }

    /// <summary>An image kept as a TextAsset under Resources.</summary>
    public static Texture2D TextAssetToTexture(string path)
    {
        TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
        return asset == null ? null : byte2texture(asset.bytes);
    }

    public static void WriteBytes(string path, byte[] bytes)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, bytes);
    }

    public static XmlNode SelectNodeFromXmlDocument(XmlDocument doc, string name)
    {
        return doc.SelectSingleNode(name);
    }

    /// <summary>Shows the text on the UI root.</summary>
    public static void Alert(string text)
    {
        uiMsgReceive.AlertLabel.text = text;
        uiMsgReceive.AlertLabel.gameObject.SetActive(true);
    }

    /// <summary>Plays the UI's click.</summary>
    public static void OpenCloseSound()
    {
        uiMsgReceive.ClickAudio.clip = Resources.Load("Audio/openclose", typeof(AudioClip)) as AudioClip;
        uiMsgReceive.ClickAudio.Play();
    }

    /// <summary>A count for a small label: 12345 gives "1.2万", 250000000 gives "2.5亿".</summary>
    public static string GetShortNum(int num)
    {
        if (num >= 100000000)
        {
            return (num / 10000000 / 10f).ToString("0.#") + "亿";
        }
        if (num >= 10000)
        {
            return (num / 1000 / 10f).ToString("0.#") + "万";
        }
        return num.ToString();
    }
}
