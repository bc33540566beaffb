// The host's part that Unity's scenes and prefabs would play: it builds the objects of each screen and
// joins them as the game's scenes do.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
    /// <summary>The main scene: the UI root, the resource server up, nobody on the map yet.</summary>
    public static UIMsgReceive MainScene()
    {
        Host.Reset();
        ResourceServer.Start();
        DisplayMap.mTarget = null;
        DisplayMap.mLayerMid = new MapLayer();
        DisplayMap.mRoute = null;
        Global.mInterClient = new InterClient();
        UIMsgReceive root = Host.Build<UIMsgReceive>();
        root.name = "UI Root";
        root.JiaZai.SetActive(false);
        root.itemTipPanel.gameObject.SetActive(false);
        root.AlertLabel.gameObject.SetActive(false);
        root.SucceedEffect.SetActive(false);
        root.HelpPanel.gameObject.SetActive(false);
        Widget<AfMenuController>();
        Widget<NewFunctionNoticeController>();
        com.brivania.library.AFSDK.Reset();
        com.brivania.library.SupportClass.Reset();
        new GameObject("unity3d").AddComponent<Recieve>();
        return root;
    }

    /// <summary>A widget of the UI, built and placed under the UI root.</summary>
    public static T Widget<T>(System.Action<T> given = null) where T : Component
    {
        T widget = Host.Build<T>(given);
        widget.transform.parent = UIMsgReceive.instance.transform;
        return widget;
    }

    /// <summary>Registers a window prefab that the UI root opens as "FullShieldWindow/name".</summary>
    public static void Window(Component prefab, string name)
    {
        Host.RegisterPrefab("FullShieldWindow/" + name, prefab.gameObject);
    }

    /// <summary>Opens a full-shield window as the game's buttons do.</summary>
    public static void Open(string menu, string submenu, object param)
    {
        var msg = new FullShieldWindowMsg(menu, submenu, param);
        UIMsgReceive.instance.uiToui(new InterSource.Msgparam((int)EventTypes.SomeOneToFullShieldWindow_Event, 0, msg));
    }

    /// <summary>The equipment obtain-way window, opened with one of its function names.</summary>
    public static EquipObtainWayPanel EquipObtainWay(string name)
    {
        MainScene();
        EquipObtainWayPanel panel = Host.Prefab<EquipObtainWayPanel>(p =>
        {
            p.itemResource = Host.Prefab<EquipObtainWayItem>();
            p.rowResource = Host.Prefab<EquipObtainWayRow>();
            p.starItemPrefab = Host.Prefab<EquipObtainWayStarItem>();
        });
        panel.itemPanel.gameObject.AddComponent<UIScrollView>();
        panel.rowPanel.gameObject.AddComponent<UIScrollView>();
        panel.downTitle.gameObject.SetActive(false);
        panel.rowGrid.maxPerLine = 1;
        panel.rowGrid.cellHeight = 60;
        panel.starItemPrefab.starList = new List<UISprite>();
        for (int i = 0; i < 5; i++)
        {
            var star = new GameObject("star" + i);
            star.transform.parent = panel.starItemPrefab.transform;
            panel.starItemPrefab.starList.Add(star.AddComponent<UISprite>());
        }
        Window(panel, "装备获取途径");
        Open("装备获取途径", null, name);
        Host.Frame();
        return Child<EquipObtainWayPanel>(UIMsgReceive.instance);
    }

    /// <summary>The first child of parent that carries a T.</summary>
    public static T Child<T>(Component parent) where T : Component
    {
        foreach (Transform child in parent.transform)
        {
            T found = child.GetComponent<T>();
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>The accessory upgrade window, opened on one kind (血符, 暗器, 披风 or 魂珠).</summary>
    public static NewMedal Medal(string kind)
    {
        MainScene();
        NewMedal medal = Host.Prefab<NewMedal>(m => m.itemPrefab = Host.Prefab<ShenLuItem>());
        medal.maxShow.SetActive(false);
        Window(medal, "角色");
        Open("角色", kind, null);
        Host.Frame();
        return Child<NewMedal>(UIMsgReceive.instance);
    }

    /// <summary>An atlas of placeholder art, its sprites' sizes read from Resources/path.txt.</summary>
    public static UIAtlas Atlas(string path)
    {
        UIAtlas atlas = Host.Prefab<UIAtlas>();
        var lines = ((TextAsset)Resources.Load(path, typeof(TextAsset))).text.Split('\n', System.StringSplitOptions.RemoveEmptyEntries);
        foreach (string line in lines)
        {
            string[] parts = line.Split(' ');
            atlas.spriteList.Add(new UISpriteData { name = parts[0], width = int.Parse(parts[1]), height = int.Parse(parts[2]) });
        }
        Host.RegisterPrefab(path, atlas);
        return atlas;
    }

    /// <summary>A new-feature or achievement pop-up on the UI root, before it is given what to show.</summary>
    public static NewFunctionNotice Notice()
    {
        MainScene();
        NewFunctionNotice notice = Host.Build<NewFunctionNotice>(n =>
        {
            n._NewFunctionAtlas = Atlas("NewFunctionNotice/NewFunctionNotice Atlas");
            n._ActivityAtlas = Atlas("ActivityIcon/ActivityIcon Atlas");
            n.ItemObj = Host.Prefab<SevenDayItem>().gameObject;
        });
        notice.transform.parent = UIMsgReceive.instance.transform;
        Host.Frame();
        return notice;
    }

    /// <summary>The challenge levels' panel with three chapters, on the UI root.</summary>
    public static SuccessiveLevelsPanel Levels()
    {
        MainScene();
        SuccessiveLevelsPanel panel = Host.Build<SuccessiveLevelsPanel>(p =>
        {
            p.LevelMenuItem = new SuccessiveLevelMenu[3];
            for (int i = 0; i < 3; i++)
            {
                p.LevelMenuItem[i] = Host.Build<SuccessiveLevelMenu>();
                p.LevelMenuItem[i].name = "Chapter" + (i + 1);
                p.LevelMenuItem[i].transform.parent = p.transform;
            }
            p.SuccessiveLevelItemPrefabL = Host.Prefab<SuccessiveLevelItem>();
            p.SuccessiveLevelItemPrefabR = Host.Prefab<SuccessiveLevelItem>();
        });
        panel.transform.parent = UIMsgReceive.instance.transform;
        return panel;
    }

    /// <summary>The result screen of a challenge level's fight, on the UI root, before SetDate.</summary>
    public static SuccessiveResult Result()
    {
        MainScene();
        SuccessiveResult result = Host.Build<SuccessiveResult>(r =>
        {
            r.gameObject.AddComponent<UIPanel>();
            r.ItemPrefab = Host.Prefab<RewardItem>().gameObject;
        });
        result.ItemTran.gameObject.AddComponent<UIGrid>();
        result.WinNext.parent = result.Win;
        result.WinNoNext.parent = result.Win;
        result.Anim1.transform.parent = result.Win;
        result.Anim2.transform.parent = result.Win;
        result.Anim3.transform.parent = result.Partycle.transform;
        result.transform.parent = UIMsgReceive.instance.transform;
        Host.Frame();
        return result;
    }

    /// <summary>The activity board, opened as 每日活动 (the activities) or 日常任务 (the tasks).</summary>
    public static TaskActivity Board(string menu)
    {
        MainScene();
        TaskActivity board = Host.Prefab<TaskActivity>(b =>
        {
            b.ObjPrefab = Host.Prefab<TaskActivityObj>(o => o.mTaskActivityDrag = o.gameObject.AddComponent<TaskActivityDrag>()).gameObject;
            b.PointPrefab = Host.Prefab<TaskActivityPoint>().gameObject;
            b.PointTran = new GameObject("PointTran").transform;
            b.PointTran.parent = b.transform;
            b.PointTran.gameObject.AddComponent<UIGrid>();
        });
        Window(board, "每日活动");
        Window(board, "日常任务");
        Open(menu, null, null);
        return Child<TaskActivity>(UIMsgReceive.instance);
    }

    /// <summary>An objective row on the UI root, the player on the map, its fields set.</summary>
    public static TuJingItem Objective(string name, string eventStr, int now, int max)
    {
        MainScene();
        DisplayMap.mTarget = new DisplayObjectPlayer { mName = "逍遥子" };
        NewFaBao controller = Widget<NewFaBao>();
        TuJingItem row = Widget<TuJingItem>(t => t.gameMainObject = UIMsgReceive.instance._xmlDataParse);
        row.tuJingName = name;
        row.eventStr = eventStr;
        row.nowCiShu = now;
        row.maxCiShu = max;
        row.onceJingYan = 5000;
        row.SetData(controller);
        return row;
    }

    /// <summary>The small assistant, opened as a window of the UI root.</summary>
    public static SmallAssistantPanel Assistant()
    {
        MainScene();
        SmallAssistantPanel prefab = Host.Prefab<SmallAssistantPanel>(p =>
        {
            p.labelList = new List<UILabel>();
            for (int i = 0; i < 7; i++)
            {
                var label = new GameObject("label" + i);
                label.transform.parent = p.transform;
                p.labelList.Add(label.AddComponent<UILabel>());
            }
        });
        Window(prefab, "小助手");
        Open("小助手", null, null);
        return Child<SmallAssistantPanel>(UIMsgReceive.instance);
    }

    /// <summary>A sound player: its script on an object with an AudioSource.</summary>
    public static T Sound<T>() where T : MonoBehaviour
    {
        var go = new GameObject(typeof(T).Name);
        go.AddComponent<AudioSource>();
        return go.AddComponent<T>();
    }

    /// <summary>The three sound players, their clips assigned as in the scene, started.</summary>
    public static (AttackSound, DengLuSound, DropItemSound) Sounds()
    {
        MainScene();
        AttackSound attack = Sound<AttackSound>();
        attack._1201 = new AudioClip("1201", 1f);
        DengLuSound login = Sound<DengLuSound>();
        login._10300 = new AudioClip("10300", 3f);
        DropItemSound drop = Sound<DropItemSound>();
        Host.Frame();
        return (attack, login, drop);
    }
}
