// Stand-in for the maker's Android SDK (login and payment), reached through AndroidJavaClass: a store
// of values, its first ones from settings, and answers that arrive on a later frame through
// UnitySendMessage to the object that globalInit named. Sign-in answers with the account of the setting
// GAME_SDK_ACCOUNT; billing always answers unpaid. The rest keeps what the game reported.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.brivania.library
{
    public static class AFSDK
    {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        private static string objectName;
        private static bool loggedIn;

        /// <summary>The calls the game made, in order.</summary>
        public static readonly List<string> Calls = new List<string>();

        private static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        /// <summary>A new device: the store holds only the settings' values.</summary>
        public static void Reset()
        {
            values.Clear();
            Calls.Clear();
            objectName = null;
            loggedIn = false;
            values["Client_Url"] = ResourceServer.Address + "pay";
            values["From_Id"] = Setting("GAME_SDK_FROM_ID", "1");
            values["Channel"] = Setting("GAME_SDK_CHANNEL", "official");
        }

        private static void Answer(string method, string param)
        {
            string target = objectName;
            Host.Post(() => com.unity3d.player.UnityPlayer.UnitySendMessage(target, method, param));
        }

        public static void globalInit(string name, int flags)
        {
            Calls.Add("globalInit");
            objectName = name;
        }

        public static void globalSetValue(string key, string value)
        {
            values[key] = value;
        }

        public static string globalGetValue(string key)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : string.Empty;
        }

        public static void AF_Init()
        {
            Calls.Add("AF_Init");
            Answer("U3D_InitResult", "success");
        }

        public static void AF_Login()
        {
            Calls.Add("AF_Login");
            loggedIn = true;
            Answer("U3D_LoginResult", Setting("GAME_SDK_ACCOUNT", "player001"));
        }

        public static void AF_SwitchAccount()
        {
            Calls.Add("AF_SwitchAccount");
            loggedIn = false;
            Answer("U3D_BackToLogin", string.Empty);
        }

        public static void AF_CheckSessionValid()
        {
            Calls.Add("AF_CheckSessionValid");
            Answer("U3D_SessionResult", loggedIn ? "true" : "false");
        }

        public static void AF_Charge()
        {
            Calls.Add("AF_Charge " + globalGetValue("Game_Charge_Cpid"));
            Answer("U3D_PayResult", "unpaid");
        }

        public static void AF_PreCharge() { Calls.Add("AF_PreCharge"); }
        public static void AF_QuitDialog() { Calls.Add("AF_QuitDialog"); }
        public static void AF_EnterUserCenter() { Calls.Add("AF_EnterUserCenter"); }
        public static void AF_FreshVcoin() { Calls.Add("AF_FreshVcoin"); }
        public static void AF_OnRoleCreate() { Calls.Add("AF_OnRoleCreate"); }
        public static void AF_OnChoosedServer() { Calls.Add("AF_OnChoosedServer"); }
        public static void AF_OnEnterGame() { Calls.Add("AF_OnEnterGame"); }
        public static void AF_OnRoleLevelUp() { Calls.Add("AF_OnRoleLevelUp"); }
        public static void AF_ExchangeGiftCode() { Calls.Add("AF_ExchangeGiftCode"); }
    }
}
