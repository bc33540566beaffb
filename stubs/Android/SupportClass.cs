// Stand-in for the device side of the maker's Android library: the update prompt, the app's version,
// the battery, and the local notifications, kept in lists.
using System.Collections.Generic;
using UnityEngine;

namespace com.brivania.library
{
    public static class SupportClass
    {
        public static string Version = "1.0.3";
        public static float Battery = 0.85f;
        public static bool NotifyEnabled;

        /// <summary>The update prompt shown: version, download url, description.</summary>
        public static string Prompt;

        /// <summary>The notifications set: daily ones ("at") and once-time ones ("after").</summary>
        public static readonly List<string> Notifications = new List<string>();

        public static void Reset()
        {
            Prompt = null;
            NotifyEnabled = false;
            Notifications.Clear();
        }

        public static string A_GetUpdateUrl() { return ResourceServer.Address + "update.xml"; }

        public static void A_CheckUpdate(string version, string url, string description) { Prompt = version + " " + url + " " + description; }

        public static string A_GetVersion() { return Version; }

        public static float A_GetBattery() { return Battery; }

        public static void A_SetNotifyEnabled(bool enabled) { NotifyEnabled = enabled; }

        public static void A_AddNotifyAt(int hour, int minute, string title, string content)
        {
            Notifications.Add("at " + hour + ":" + minute.ToString("00") + " " + title + " " + content);
        }

        public static void A_AddNotifyAfter(string title, string content, int minutesAfter)
        {
            Notifications.Add("after " + minutesAfter + " " + title + " " + content);
        }

        public static void A_ClearAfterNotify() { Notifications.RemoveAll(n => n.StartsWith("after ")); }

        public static void A_ShowAllNotify()
        {
            foreach (string n in Notifications) Debug.Log("notification: " + n);
        }
    }
}
