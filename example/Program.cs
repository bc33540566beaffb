// The start: builds the main scene, opens the screen named on the command line, runs frames and prints
// the screen as the player would see it.
using System;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Picks a screen from the first argument, builds it through Scenes, runs frames through Host
    /// and prints the result. Each known screen returns 0.
    /// </summary>
    public static int Main(string[] args)
    {
        // With no arguments the screen is the empty string, which matches the start-and-login case
        // below.
        string screen = args.Length > 0 ? args[0] : string.Empty;
        switch (screen)
        {
            case "":
                Scenes.MainScene();
                // Runs one second of frames after the main scene is built, then prints what
                // start-up left behind: the SDK calls, the Client_Url value, the saved address and
                // port, the uid of the Recieve that MainScene put on the "unity3d" object, and the
                // update prompt.
                Host.Run(1f);
                Console.WriteLine("SDK calls: " + string.Join(", ", com.brivania.library.AFSDK.Calls));
                Console.WriteLine("Client_Url: " + Recieve.GetSDKValue("Client_Url"));
                Console.WriteLine("best address: " + PlayerPrefs.GetString("the_best_ip") + ":" + PlayerPrefs.GetString("the_best_port"));
                Console.WriteLine("uid: " + GameObject.Find("unity3d").GetComponent<Recieve>().uid);
                Console.WriteLine("update prompt: " + com.brivania.library.SupportClass.Prompt);
                return 0;
            case "sounds":
                var (attack, login, drop) = Scenes.Sounds();
                attack.PlaySound(1201);
                login.PlaySound(10300);
                drop.PlaySound(1);
                // The checkpoints are absolute times. Each Host.Run gets only what remains, so
                // going from 0.1 s to 0.6 s runs 0.5 s more.
                foreach (float until in new[] { 0.1f, 0.6f, 1.5f, 3.5f, 11.2f })
                {
                    Host.Run(until - Time.time);
                    Console.WriteLine("t = " + Time.time.ToString("0.0") + " s");
                    Console.Write(Host.Dump());
                }
                return 0;
            case "reward":
                Scenes.MainScene();
                ZXJLItem reward = Scenes.Widget<ZXJLItem>();
                // One frame runs before Init. The first Show waits for the icon texture; the
                // second one gets null, whose wait condition holds at once, so it shows the screen
                // after the click.
                Host.Frame();
                reward.Init(1001, 12345);
                Show(reward.itemTexture);
                Host.Click(reward.gameObject);
                Show(null);
                return 0;
            case "shenlu":
                Scenes.MainScene();
                ShenLuItem tier = Scenes.Widget<ShenLuItem>();
                // Asks the client for the description of 5302 a frame before Init.
                Global.mInterClient.GetItemDesp(5302, string.Empty);
                Host.Frame();
                tier.Init(5302);
                Show(tier.itemTexture);
                return 0;
            case "equip":
                // An optional second argument picks the window's function name; 装备获取 is the
                // default.
                Scenes.EquipObtainWay(args.Length > 1 ? args[1] : "装备获取");
                Host.Run(0.5f);
                Console.Write(Host.Dump());
                return 0;
            case "medal":
                // Prints the window once after it opens and again after the update click, with 0.2
                // s of frames before each print.
                NewMedal medal = Scenes.Medal(args.Length > 1 ? args[1] : "披风");
                Host.Run(0.2f);
                Console.Write(Host.Dump());
                medal.OnUpdateClick();
                Host.Run(0.2f);
                Console.WriteLine();
                Console.Write(Host.Dump());
                return 0;
            case "notice":
                string feature = args.Length > 1 ? args[1] : "坐骑";
                // Builds one Function element whose label text is the feature followed by 功能开启 and
                // whose name is the feature itself.
                Scenes.Notice().ParseXml("<NewFunction><Function><lable text='" + feature + "功能开启'/><name>" + feature + "</name></Function></NewFunction>");
                Host.Frame();
                Console.Write(Host.Dump());
                return 0;
            case "achieve":
                NewFunctionNotice achieve = Scenes.Notice();
                var param = new AchieveParam { mID = 7, mName = "初出茅庐", mAchieve = "等级达到?/10级" };
                // The achievement carries one reward string, "1003x5".
                param.mItem.Add("1003x5");
                achieve.ParseXml(param);
                Host.Run(1f);
                Console.Write(Host.Dump());
                achieve.ClickButton();
                Host.Run(0.5f);
                Console.WriteLine();
                Console.Write(Host.Dump());
                return 0;
            case "levels":
                SuccessiveLevelsPanel levels = Scenes.Levels();
                Host.Run(0.5f);
                Console.Write(Host.Dump());
                return 0;
            case "result":
                SuccessiveResult result = Scenes.Result();
                // A won fight that allows a next challenge, moving from level 205 to 206, with two
                // rewards: item 1001 times 1 and item 1003 times 20.
                var win = new SuccessiveLevelsResult { IsWin = 1, NextCanChallenge = 1, CountDowm = 5, CurrentLevelsId = 205, NextLevelsId = 206 };
                win.RewardInfos.Add(new SuccessiveRewardInfo { Id = 1001, Num = 1 });
                win.RewardInfos.Add(new SuccessiveRewardInfo { Id = 1003, Num = 20 });
                result.SetDate(win);
                Host.Run(1.5f);
                Console.Write(Host.Dump());
                return 0;
            case "activity":
            case "task":
                // Both screens open the same board; only the menu name differs.
                TaskActivity board = Scenes.Board(screen == "task" ? "日常任务" : "每日活动");
                Host.Run(0.3f);
                Console.Write(Host.Dump());
                return 0;
            case "tujing":
                TuJingItem row = Scenes.Objective("击杀精英boss", "m1*120*45*x*Guard", 1, 3);
                Host.Frame();
                Console.Write(Host.Dump());
                // MainScene sets DisplayMap.mRoute to null, so the printed route is whatever
                // OnGoClick set.
                row.OnGoClick();
                Console.WriteLine("route: " + DisplayMap.mRoute);
                return 0;
            case "assistant":
                Scenes.Assistant();
                Host.Frame();
                Console.Write(Host.Dump());
                return 0;
            default:
                // Any unknown screen prints the usage and returns 1, the only non-zero exit.
                Console.WriteLine("usage: dotnet run --project example [-- <screen>]   no screen: start and login; screens: sounds, reward, shenlu, equip <name>, medal <kind>, notice <feature>, achieve, levels, result, activity, task, tujing, assistant");
                return 1;
        }
    }

    /// <summary>Runs frames until the texture is there (a few at most), then prints the screen.</summary>
    private static void Show(UITexture texture)
    {
        // A null texture satisfies the condition at once, so Show(null) just runs one frame and
        // prints.
        Host.RunUntil(() => texture == null || texture.mainTexture != null, 30);
        Host.Frame();
        Console.Write(Host.Dump());
        Console.WriteLine();
    }
}
