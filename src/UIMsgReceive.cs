using System.Collections.Generic;
using UnityEngine;
using AFEngine;
using InterSource;

/// <summary>The UI root: it opens and closes the windows and passes messages on.</summary>
public class UIMsgReceive : MonoBehaviour
{
    public static UIMsgReceive instance;

    public GameObject JiaZai;
    public ItemTipPanel itemTipPanel;
    public HelpPanel HelpPanel;
    public UIAtlas Res_ItemEffect;
    public UIAtlas SelectedEffect;
    public float SelectedEffectTime = 0.1f;
    public bool IsOpenFW;
    public XmlDataParse _xmlDataParse;
    public Dictionary<string, int> FunctionLevel = new Dictionary<string, int>();
    public UILabel AlertLabel;
    public AudioSource ClickAudio;
    public GameObject SucceedEffect;
    public GameObject LoginPanel;

    private readonly List<GameObject> windows = new List<GameObject>();

    void Awake()
    {
        instance = this;
        Global.uiMsgReceive = this;
        Global.mUIReceive = gameObject;
        LoadFunctionLevel();
    }

    /// <summary>The levels that open the features, from Resources/Config/FunctionLevel ("name level" a line).</summary>
    private void LoadFunctionLevel()
    {
        TextAsset levels = Resources.Load("Config/FunctionLevel", typeof(TextAsset)) as TextAsset;
        foreach (string line in levels.text.Split(new[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = line.Split(' ');
            FunctionLevel[parts[0]] = int.Parse(parts[1]);
        }
    }

    /// <summary>
    /// OpenCloseWindow_Event closes the top window; SomeOneToFullShieldWindow_Event and CTRL_UI open
    /// the window that the FullShieldWindowMsg names; every other type goes out on the bus.
    /// </summary>
    public void uiToui(Msgparam msg)
    {
        switch (msg.msgType)
        {
            case (int)EventTypes.OpenCloseWindow_Event:
                CloseTopWindow();
                break;
            case (int)EventTypes.SomeOneToFullShieldWindow_Event:
            case (int)SOURCEUI.CTRL_UI:
                OpenWindow((FullShieldWindowMsg)msg.param);
                break;
            default:
                MsgDispatch.SendMessage(msg.msgType, msg.param);
                break;
        }
    }

    private void OpenWindow(FullShieldWindowMsg msg)
    {
        GameObject prefab = Resources.Load("FullShieldWindow/" + msg.menu, typeof(GameObject)) as GameObject;
        if (prefab == null)
        {
            Debug.LogWarning("No window " + msg.menu);
            return;
        }
        GameObject window = Instantiate(prefab);
        window.transform.parent = transform;
        window.transform.localScale = Vector3.one;
        windows.Add(window);
        CustomBehavior behavior = window.GetComponent<CustomBehavior>();
        if (behavior != null)
        {
            behavior.Init(msg.param);
            behavior.Requestor(msg);
        }
    }

    private void CloseTopWindow()
    {
        windows.RemoveAll(w => w == null);
        if (windows.Count > 0)
        {
            Destroy(windows[windows.Count - 1]);
            windows.RemoveAt(windows.Count - 1);
        }
    }

    /// <summary>Closes the open windows, or the top one (at the end of the frame, as Destroy does).</summary>
    public void PanelOut(bool closeAll, bool playSound)
    {
        do
        {
            CloseTopWindow();
        }
        while (closeAll && windows.Count > 0);
        if (playSound)
        {
            Global.OpenCloseSound();
        }
    }

    /// <summary>Shows the success effect at pos for a second.</summary>
    public void PlaySucceedEffect(Vector3 pos)
    {
        SucceedEffect.transform.localPosition = pos;
        SucceedEffect.SetActive(true);
        Invoke("HideSucceedEffect", 1f);
    }

    private void HideSucceedEffect()
    {
        SucceedEffect.SetActive(false);
    }

    public void CloseAllLoginPanel()
    {
        LoginPanel.SetActive(false);
    }

    /// <summary>An invalid session goes back to login (5632 on the bus).</summary>
    void IsBackToLogin(bool sessionValid)
    {
        if (!sessionValid)
        {
            uiToui(new Msgparam(5632, 0, false));
        }
    }
}
