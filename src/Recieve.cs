/*
 * Bridges the game to a native Android SDK class through a string key-value store. Values are
 * written with SetSDKValue, an AF_ method is called by name, and results come back through the
 * U3D_ handlers, which take one string each. At start it picks a reachable server, either cached
 * in PlayerPrefs or taken from a CDN address list, and rewrites the host and port of the SDK's
 * Client_Url to point at it. A non-empty login result stores uid and enters the game, which starts
 * an update check through SDKApi. Charging posts role and coin data to Client_Url/getcpid and
 * starts the SDK charge only after a cpid comes back.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using LitJson;

public class Recieve : MonoBehaviour {

    /// <summary>
    /// Java class that every CallSDKFun and GetFromSDK call is made on.
    /// </summary>
    private const string AF_SDK_CLASS = "com.brivania.library.AFSDK";

    /// <summary>
    /// Address list fetched by TrySetupFromXML; the static initializer builds it from
    /// config.serverRes.
    /// </summary>
    public static string cdn_address_xml = config.serverRes + "xml/address-1.xml";
    public const string KEY = "YOUR_APP_KEY";

    public bool EnterInnerNet = false;//移动版参数

    public string uid = string.Empty;
    public string mServer = "PC_BrivaniaTest";

    /// <summary>
    /// Cleared by the first non-empty login result; WaitAndTryLogin uses it to choose between a
    /// fresh login and an account switch.
    /// </summary>
    private bool isFirstLogin = true;	

    private IEnumerator Start () 
	{
        // globalInit is called before anything touches the SDK store. DoSetupBestIP runs up to its
        // first network wait, and one frame later AF_Init is called whether or not the server
        // check has finished.
        CallSDKFun("globalInit", "unity3d", 0);
        StartCoroutine(DoSetupBestIP());
        yield return null;
        CallSDKFun("AF_Init");
	}

    private IEnumerator DoSetupBestIP()       
    {
        // The cached pair from the last successful check; it is tried only when both parts are
        // present.
        string ip = PlayerPrefs.GetString("the_best_ip");
        string port = PlayerPrefs.GetString("the_best_port");

        if (string.IsNullOrEmpty(ip) || string.IsNullOrEmpty(port))
        {
            // Clearing both keys means a failed or half-written cache is never tried again, and
            // the XML list is the only source until a new server passes the check.
            PlayerPrefs.SetString("the_best_ip", string.Empty);
            PlayerPrefs.SetString("the_best_port", string.Empty);
            yield return StartCoroutine(TrySetupFromXML());
        }
        else // not empty
        {
            string url = "http://" + ip + ":" + port + "/check.html";
            Coroutine<bool> routine = this.StartCoroutine<bool>(CheckUrlValid(url));
            yield return routine.coroutine;

            bool isOk = false;

            // Value is read inside try so that any failure while reading the result counts as not
            // reachable.
            try
            {
                isOk = routine.Value;
            }
            catch { }

            if (!isOk)
            {
                PlayerPrefs.SetString("the_best_ip", string.Empty);
                PlayerPrefs.SetString("the_best_port", string.Empty);
                yield return StartCoroutine(TrySetupFromXML());
            }
            else
            {
                SetupClientURL(ip, port);
            }
        }
    }

    private IEnumerator TrySetupFromXML()
    {
        // The Ticks value makes each request URL unique.
        using (WWW www = new WWW(cdn_address_xml + "?ts=" + DateTime.Now.Ticks))
        {
            yield return www;

            if (string.IsNullOrEmpty(www.error)) // 没有错误发生
            {
                XDocument xmlFile = XDocument.Parse(www.text); // 解析XML文件
                // Expected shape is an info root holding ip elements, each with the host as text
                // and a port attribute.
                XElement info = xmlFile.Element("info");
                var ips = info.Elements("ip");

                // Servers are checked one at a time in document order. The first one that answers
                // is cached and applied, and later entries are never checked. If none answers or
                // the download fails, Client_Url keeps the SDK's value and the cache stays empty.
                foreach (var ip in ips) // 依次验证每个地址是否可用
                {
                    string _ip = ip.Value;
                    string _port = ip.Attribute("port").Value;
                    string url = "http://" + _ip + ":" + _port + "/check.html";

                    Coroutine<bool> routine = this.StartCoroutine<bool>(CheckUrlValid(url));
                    yield return routine.coroutine;

                    if (routine.Value)
                    {
                        PlayerPrefs.SetString("the_best_ip", _ip);
                        PlayerPrefs.SetString("the_best_port", _port);

                        SetupClientURL(_ip, _port);

                        break;
                    }
                }
            }
        }
    }

    private void SetupClientURL(string ip, string port)
    {
        string url = GetSDKValue("Client_Url");
        int index = url.IndexOf('/', 7); // current format : http://[ip-address]/path
        string path = url.Substring(index);
        string new_url = "http://" + ip + ":" + port + path;
        SetSDKValue("Client_Url", new_url);
    }

    /// <summary>
    /// Any answer without a WWW error counts as valid, whatever the page contains. The result is
    /// yielded as a bool after the request, and callers read it through
    /// Coroutine&lt;bool&gt;.Value.
    /// </summary>
    private IEnumerator CheckUrlValid(string url)
    {
        using(WWW www = new WWW(url))
        {
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                yield return false;
            }
            else
            {
                yield return true;
            }
        }
    }

    /// <summary>
    /// The content of param is ignored; login starts as soon as the init result arrives.
    /// </summary>
    private void U3D_InitResult(string param)
    {
        Login();
    }

    void Update()
    {
        // The Android back key arrives as Escape, so pressing it opens the SDK's quit dialog.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CallSDKFun("AF_QuitDialog");
        }
    }

    /// <summary>
    /// Sets MSDK_LOGIN_TYPE before AF_Login. Login() sends AF_Login without setting it, so any
    /// earlier value stays in the store.
    /// </summary>
    public void QQ_Login()
    {
        SetSDKValue("MSDK_LOGIN_TYPE", "QQ_Login");
        CallSDKFun("AF_Login");
    }

    public void WeiXin_Login()
    {
        SetSDKValue("MSDK_LOGIN_TYPE", "WeiXin_Login");
        CallSDKFun("AF_Login");
    }

    void Login()
    {
        CallSDKFun("AF_Login");
    }

    private void U3D_LoginResult(string param)
    {
        Debug.Log("!!! U3D_LoginResult param = " + param);
        // An empty param is ignored and leaves uid empty, so WaitAndTryLogin retries on the next
        // focus gain. Only a non-empty result clears isFirstLogin, so later retries switch account
        // instead of logging in.
        if (!string.IsNullOrEmpty(param))
        {
            uid = param; // 注释：安卓改为 uid （OpenID）
            isFirstLogin = false; 
            Enter_Game();
        }
    }

    /// <summary>
    /// Sends message 5635 to the UI receiver with uid and an empty sessionId and pid. It then
    /// starts the update check for the channel in From_Id, using "1" when the SDK gives none.
    /// </summary>
    private void Enter_Game()
    {
        var data = new Dictionary<string, string>();
        data["uid"] = uid;
        data["sessionId"] = string.Empty;
        data["pid"] = string.Empty;

        InterSource.Msgparam parameters = new InterSource.Msgparam();
        parameters.msgType = 5635;
        parameters.param = data;
        Global.mUIReceive.SendMessage("uiToui", parameters);

        string mfromID = GetSDKValue("From_Id");
        if (string.IsNullOrEmpty(mfromID))
        {
            mfromID = "1";
        }
        SDKApi.update(this, mfromID);
    }

    public void SwitchAccount() 
    {
        // Because uid is cleared first, WaitAndTryLogin keeps retrying the switch on each focus
        // gain until a new login result arrives.
        uid = string.Empty;
        CallSDKFun("AF_SwitchAccount");
    }

    public void OpenAccountsManager() 
    {
        CallSDKFun("AF_EnterUserCenter");
    }


    public void isSessionValid()
    {
        CallSDKFun("AF_CheckSessionValid");
    }

    void backtologin()
    {
		InterSource.Msgparam parameter = new InterSource.Msgparam();
		parameter.msgType = 5632;
		parameter.param = false;
		Global.mUIReceive.SendMessage("uiToui",parameter);
    }

    private void U3D_BackToLogin(string param)
	{
		// After clearing uid there are two paths. If DisplayMap.mTarget is set, backtologin sends
		// message 5632 with false after 0.2 seconds. Otherwise all login panels are closed
		// directly.
		uid = string.Empty;
		if(DisplayMap.mTarget != null)
		{
			Invoke("backtologin", 0.2f);
		}
		else
		{
			UIMsgReceive ui_receive = Global.mUIReceive.GetComponent<UIMsgReceive>();
			if(ui_receive != null)
			{
				ui_receive.CloseAllLoginPanel();
			}
		}
	}

    public string getChannel()
    {
        return GetSDKValue("Channel");
    }

    private int mCoinNum,mType;
    public void ChargeCoin(int coinNum,float rmbMoney = 0)
    {
        // testing
        string test_charge_coinNum_str = GetSDKValue("Test_Game_Charge_CoinNum");
        // A non-empty Test_Game_Charge_CoinNum replaces coinNum. If it does not parse, the error
        // is logged and the passed value is kept.
        try
        {
            if (!string.IsNullOrEmpty(test_charge_coinNum_str))
            {
                coinNum = Convert.ToInt32(test_charge_coinNum_str); // override
            }
        }
        catch
        {
            Debug.LogError("!!! ChargeCoin error parse test_charge_coinNum_str = " + test_charge_coinNum_str);
        }

        // prod
        mCoinNum = coinNum;
        // These are kept in fields because DoGetCpidAndPay reads them only after a frame; a second
        // ChargeCoin before then overwrites them.
        mType = 0;
        // The charge money sent to the SDK is the coin count as text. Example: coinNum 60 sets
        // both Game_Charge_Money and Game_Charge_CoinNum to "60".
        string money = coinNum.ToString();
        SetSDKValue("Game_Charge_Money", money);
        SetSDKValue("Game_Charge_CoinNum", coinNum.ToString());
        CallSDKFun("AF_PreCharge");
        StartCoroutine(DoGetCpidAndPay());
    }

    private IEnumerator DoGetCpidAndPay()
    {
        // Waits one frame after AF_PreCharge before reading Game_Charge_Extra_Info and the qdcode
        // values from the store.
        yield return null;

        // Needs a selected server and a loaded main character, since it reads DisplayMap and
        // Global.mInterClient directly.
        string zoneId = DisplayMap.mServerId;
        string chrName = Global.mInterClient.mMainCharacter.mName;
        string extra = GetSDKValue("Game_Charge_Extra_Info");
        if (string.IsNullOrEmpty(extra))
        {
            extra = string.Empty;
        }

        string qdcode1 = GetSDKValue("qdcode1");
        string qdcode2 = GetSDKValue("qdcode2");
        string roleid = Global.mInterClient.mMainCharacter.mID.ToString();

        WWWForm form = new WWWForm();
        form.AddField("type", mType);
        form.AddField("zoneId", zoneId);
        form.AddField("paytouser", uid);
        form.AddField("chrname", chrName);
        form.AddField("coinNum", mCoinNum);
        form.AddField("extra", extra);
        form.AddField("qdcode1", qdcode1);
        form.AddField("qdcode2", qdcode2);
        form.AddField("roleid", roleid);

        string url = GetSDKValue("Client_Url") + "/getcpid";
        WWW www = new WWW(url, form);
        yield return www;

        // The loading object is hidden as soon as the request ends, whether or not it succeeded.
        Global.mUIReceive.GetComponent<UIMsgReceive>().JiaZai.SetActive(false);

        bool success = false;

        if (string.IsNullOrEmpty(www.error))
        {
            try
            {
                Debug.Log("!!! GetCpidOK text = " + www.text.Trim());
                // Expects a JSON object with a string cpid. A missing key, a non-string value or
                // malformed text throws into the catch and leaves success false.
                string cpid = (string)JsonMapper.ToObject(www.text.Trim())["cpid"];
                if (!string.IsNullOrEmpty(cpid))
                {
                    success = true;
                    SetSDKValue("Game_Charge_Cpid", cpid);
                    CallSDKFun("AF_Charge");
                }
            }
            catch
            {
                Debug.LogError("!!! DoGetCpidAndPay error parse text: " + www.text);
            }
        }

        // A network error, a bad reply and an empty cpid all end in the same alert, and AF_Charge
        // is not called in any of these cases.
        if (!success)
        {
            Global.Alert("充值暂时不可用，请稍后再试。");
        }
    }

	/// <summary>
	/// Clears the cpid and money for every payment result; param is not checked.
	/// </summary>
	void U3D_PayResult(string param)
	{
        SetSDKValue("Game_Charge_Cpid", string.Empty);
        SetSDKValue("Game_Charge_Money", string.Empty);
	}

    public void FreshVcoin()
    {
        CallSDKFun("AF_FreshVcoin");
    }

    void U3D_SessionResult(string param)
    {
        // Only the exact text "true" counts as a valid session; any other value, including empty,
        // sends false to IsBackToLogin.
        bool success = param == "true";
        Global.mUIReceive.SendMessage("IsBackToLogin", success);
    }

    /// <summary>
    /// Maps the job id to the text stored in Game_Role_Job; ids not listed get the default value.
    /// </summary>
    private void SetJobValue(int job)
    {
        switch (job)
        {
            case (int)JOB.ZHANSI:
                SetSDKValue("Game_Role_Job", "战士");
                break;

            case (int)JOB.FASHI:
                SetSDKValue("Game_Role_Job", "法师");
                break;

            case (int)JOB.DAOSHI:
                SetSDKValue("Game_Role_Job", "道士");
                break;

            default:
                SetSDKValue("Game_Role_Job", "无");
                break;
        }
    }

    private void SetSexValue(int sex)
    {
        switch (sex)
        {
            case (int)GENDER.MALE:
                SetSDKValue("Game_Role_Sex", "男");
                break;

            case (int)GENDER.FEMALE:
                SetSDKValue("Game_Role_Sex", "女");
                break;

            default:
                SetSDKValue("Game_Role_Sex", "无");
                break;
        }
    }

    /// <summary>
    /// A new role stores "-1" as its previous level time, while OnEnterGame and OnRoleLevelUp store
    /// the character's mLevelUpTime.
    /// </summary>
    public void OnRoleCreate(string roleName,int job /*职业*/, int sex /*性别*/ )
    {
        // 创建角色
        uint roleCreateTime = Global.mInterClient.mMainCharacter.mCreatTime;
        SetSDKValue("Game_Role_Create_Time", roleCreateTime.ToString());
        SetSDKValue("Game_Role_Previous_Level_Time", "-1");

        SetSDKValue("Game_Server_Id", DisplayMap.mServerId);
        SetSDKValue("Game_Server_Name", DisplayMap.mServerName);
        SetSDKValue("Game_Role_Name", roleName);

        SetJobValue(job);
        SetSexValue(sex);

        CallSDKFun("AF_OnRoleCreate");
    }

    public void OnChoosedServer()
    {
        SetSDKValue("Game_Server_Id", DisplayMap.mServerId);
        SetSDKValue("Game_Server_Name", DisplayMap.mServerName);
        CallSDKFun("AF_OnChoosedServer");
    }

    /// <summary>
    /// Writes the full role snapshot, then job and sex, and only then calls AF_OnEnterGame.
    /// </summary>
    public void OnEnterGame()
    {
        uint roleCreateTime = Global.mInterClient.mMainCharacter.mCreatTime;
        SetSDKValue("Game_Role_Create_Time", roleCreateTime.ToString());

        uint roleLevelUpTime = Global.mInterClient.mMainCharacter.mLevelUpTime;
        SetSDKValue("Game_Role_Previous_Level_Time", roleLevelUpTime.ToString());

        SetupGameMiniData();
        SetJobValue(Global.mInterClient.mMainCharacter.mJob);
        SetSexValue(Global.mInterClient.mMainCharacter.mGender);
        CallSDKFun("AF_OnEnterGame");
    }

    private void SetupGameMiniData()
    {
        SetSDKValue("Game_Server_Id", DisplayMap.mServerId);
        SetSDKValue("Game_Server_Name", DisplayMap.mServerName);
        SetSDKValue("Game_Role_Name", Global.mInterClient.mMainCharacter.mName);
        SetSDKValue("Game_Role_Level", Global.mInterClient.mMainCharacter.mLevel.ToString());
        SetSDKValue("Game_Role_Guild_Name", Global.mInterClient.mMainCharacter.mGuildName);
        // Any positive mVip is sent as 1; zero or less is sent as 0.
        SetSDKValue("Game_Role_Vip_Level", Global.mInterClient.mMainCharacter.mVip>0?"1":"0"); // 只填 0 或者 1
        SetSDKValue("Game_Role_Money", Global.mInterClient.mMainCharacter.mVCoin.ToString());
    }

    public void OnRoleLevelUp()
    {
        // Refreshes the whole snapshot, so level, money and guild are current when
        // AF_OnRoleLevelUp is called.
        SetupGameMiniData();
        uint roleLevelUpTime = Global.mInterClient.mMainCharacter.mLevelUpTime;
        SetSDKValue("Game_Role_Previous_Level_Time", roleLevelUpTime.ToString());
        CallSDKFun("AF_OnRoleLevelUp");
    }

    // new feature
    public void ExchangeGiftCode(string giftCode)
    {
        SetSDKValue("Game_Exchange_Gift_Code", giftCode);
        CallSDKFun("AF_ExchangeGiftCode");
    }

    void OnApplicationFocus(bool isFocus)
    {
        if (isFocus)
        {
            // Started by name because Unity's StopCoroutine with a string only stops coroutines
            // started by that name. Losing focus within 2.5 seconds cancels the retry.
            StartCoroutine("WaitAndTryLogin");
        }
        else
        {
            StopCoroutine("WaitAndTryLogin");
        }
    }

    /// <summary>
    /// One WaitForSeconds instance is reused for every retry wait.
    /// </summary>
    private readonly WaitForSeconds WaitTryLoginTime = new WaitForSeconds(2.5f);

    private IEnumerator WaitAndTryLogin()
    {
        yield return WaitTryLoginTime;

        // Nothing happens if a uid is already set. Before the first successful login it calls
        // Login; after that it calls SwitchAccount.
        if (string.IsNullOrEmpty(uid))
        {
            if (isFirstLogin)
            {
                Login();
            }
            else
            {
                SwitchAccount();
            }
        }
    }

    /// <summary>
    /// A new AndroidJavaClass is created and disposed for every call, and args are passed to the
    /// static Java method as given.
    /// </summary>
    private static void CallSDKFun(string method, params object[] args)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(AF_SDK_CLASS))
        {
            jc.CallStatic(method, args);
        }
    }

    private static T GetFromSDK<T>(string method, params object[] args)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(AF_SDK_CLASS))
        {
            return jc.CallStatic<T>(method, args);
        }
    }

    /// <summary>
    /// All state shared with the SDK passes through globalSetValue and globalGetValue, keyed by
    /// string.
    /// </summary>
    public static void SetSDKValue(string key, string value)
    {
        CallSDKFun("globalSetValue", key, value);
    }

    public static string GetSDKValue(string key)
    {
        return GetFromSDK<string>("globalGetValue", key);
    }
}
