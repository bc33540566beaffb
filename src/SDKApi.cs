/*
 * Static wrappers over native Android calls. Most go by method name to a support Java class, and
 * U3D_SendToAndroid calls an instance method on the current Unity activity. update fetches an
 * update description from the URL the library supplies and finds the download link for the
 * caller's channel id. It hands version, link and description back to the library only when all
 * three were found.
 */
using System.Collections;
using System;
using UnityEngine;
using System.Xml.Linq;

public sealed class SDKApi
{
    public SDKApi() { }

    const string SUPPORT_CLASS = "com.brivania.library.SupportClass";

    // fromId 当前用户选择的渠道ID
    public static void update(MonoBehaviour obj,string fromId)
    {
        androidUpdate(obj,fromId);
    }

    static void androidUpdate(MonoBehaviour obj,string fromId)
    {
        string androidUpdateUrl = U3D_GetFromLibrary<string>("A_GetUpdateUrl");
        obj.StartCoroutine(tryUpdate(androidUpdateUrl, fromId));
    }

    /// <summary>
    /// Expected shape is an info root with version, description and url elements. Each url carries
    /// an id attribute that is matched against fromId, and the first match wins.
    /// </summary>
    static IEnumerator tryUpdate(string url,string fromId)
    {
        var www = new WWW(url + "?ts=" + DateTime.Now.Ticks);
        yield return www;

        string version = string.Empty;
        string download_url = string.Empty;
        string description = string.Empty;

        if (www.error == null) // 没有错误发生
        {
            // Any parse failure, such as a missing element, is swallowed and leaves the later
            // values empty, so the check below skips the call. Example: a version with no
            // description element gives an empty description and no A_CheckUpdate.
            try
            {
                XDocument xmlFile = XDocument.Parse(www.text.Trim()); // 解析XML文件
                XElement info = xmlFile.Element("info");
                version = info.Element("version").Value;
                description = info.Element("description").Value;

                foreach (var the_url in info.Elements("url"))
                {
                    if (the_url.Attribute("id").Value == fromId)
                    {
                        download_url = the_url.Value;
                        break;
                    }
                }
            }
            catch { }
        }

        if (!string.IsNullOrEmpty(version)
            && !string.IsNullOrEmpty(download_url)
            && !string.IsNullOrEmpty(description))
        {
            U3D_SendToLibrary("A_CheckUpdate", version, download_url, description);
        }
    }

    public static string getVersion()
    {
        return U3D_GetFromLibrary<string>("A_GetVersion");
    }

    public static float getBatteryPercent()
    {
        return U3D_GetFromLibrary<float>("A_GetBattery");
    }

    public static void setNotifyEnabled(bool enabled)
    {
        U3D_SendToLibrary("A_SetNotifyEnabled", enabled);
    }

    public static void addNotifyAt(int hour, int minute, string title, string content)
    {
        U3D_SendToLibrary("A_AddNotifyAt", hour, minute, title, content);
    }

    public static void addNotifyAfter(string title, string content, int minutesAfter)
    {
        U3D_SendToLibrary("A_AddNotifyAfter", title, content, minutesAfter);
    }

    public static void clearOnceTimeNotify()
    {
        U3D_SendToLibrary("A_ClearAfterNotify");
    }

    // for testing use
    public static void showAllNotify()
    {
        U3D_SendToLibrary("A_ShowAllNotify");
    }

    /// <summary>
    /// Each call creates and disposes its own AndroidJavaClass, and the Java bridge converts the
    /// return value to T.
    /// </summary>
    public static T U3D_GetFromLibrary<T>(string method, params object[] args)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(SUPPORT_CLASS))
        {
            return jc.CallStatic<T>(method, args);
        }
    }

    public static void U3D_SendToLibrary(string method, params object[] args)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(SUPPORT_CLASS))
        {
            jc.CallStatic(method, args);
        }
    }

    /// <summary>
    /// Unlike the two library helpers, this calls an instance method on
    /// UnityPlayer.currentActivity.
    /// </summary>
    public static void U3D_SendToAndroid(string method, params object[] args)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call(method, args);
            }
        }
    }
}
