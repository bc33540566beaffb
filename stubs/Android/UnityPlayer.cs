// Stand-in for Unity's Android player class: the current activity, and UnitySendMessage, which hands a
// message from the device to a GameObject of the scene.
using System.Collections.Generic;
using UnityEngine;

namespace com.unity3d.player
{
    public class Activity
    {
        /// <summary>The calls the game made on the activity.</summary>
        public readonly List<string> Calls = new List<string>();

        public void moveTaskToBack(bool nonRoot) { Calls.Add("moveTaskToBack " + nonRoot); }
    }

    public static class UnityPlayer
    {
        public static Activity currentActivity = new Activity();

        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            GameObject go = GameObject.Find(objectName);
            if (go != null) go.SendMessage(methodName, message);
        }
    }
}
