// The host's part that Unity's scenes and prefabs would play: it builds the objects of each screen and
// joins them as the game's scenes do.
using UnityEngine;

public static class Scenes
{
    /// <summary>The main scene: the UI root, the resource server up, nobody on the map yet.</summary>
    public static UIMsgReceive MainScene()
    {
        Host.Reset();
        ResourceServer.Start();
        DisplayMap.mTarget = null;
        Global.mInterClient = new InterClient();
        UIMsgReceive root = Host.Build<UIMsgReceive>("UI Root");
        root.JiaZai.SetActive(false);
        root.itemTipPanel.gameObject.SetActive(false);
        root.AlertLabel.gameObject.SetActive(false);
        return root;
    }

    /// <summary>A widget of the UI, built and placed under the UI root.</summary>
    public static T Widget<T>() where T : Component
    {
        T widget = Host.Build<T>();
        widget.transform.parent = UIMsgReceive.instance.transform;
        return widget;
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
