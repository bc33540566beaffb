/*
 * Opens the task and activity boards through Scenes and checks which list each one shows. The list
 * can be a newer version downloaded into the save-path cache, a cached copy, or the bundled file
 * when the server is unreachable. Open waits for the first cards, and Cards reads them in child
 * order. The second test covers the four-per-page layout, the page dots, dragging, and travelling
 * to a card's map.
 */
using System.Collections.Generic;
using System.IO;
using InterSource;
using UnityEngine;
using Xunit;

public class TaskActivityTests
{
    private static List<TaskActivityObj> Cards(TaskActivity board)
    {
        var cards = new List<TaskActivityObj>();
        foreach (Transform child in board.ObjTran) cards.Add(child.GetComponent<TaskActivityObj>());
        return cards;
    }

    /// <summary>
    /// Waits up to 10 for cards but does not fail if none appear.
    /// </summary>
    private static TaskActivity Open(string menu)
    {
        TaskActivity board = Scenes.Board(menu);
        Host.RunUntil(() => board.ObjTran.childCount > 0, 10);
        return board;
    }

    [Fact]
    public void ANewerServerListIsDownloadedElseTheCachedOrBundledListIsShown()
    {
        TaskActivity board = Open("每日活动");
        string rchd = StaticData.SavePath + "/cache1/data/xml/TesewanfaXml/rchd.xml";
        // The activity list is expected to be updated to version 10 and written into the cache.
        Assert.Equal(10, PlayerPrefs.GetInt("ActivityVersion"));
        Assert.Contains("至尊VIP地图", File.ReadAllText(rchd));
        Assert.Equal("降妖除魔", Cards(board)[0].NameLabel.text);

        board = Open("日常任务");
        Assert.Equal("击杀地图boss", Cards(board)[0].NameLabel.text);
        // No task list is downloaded, so reading TaskVersion returns the -1 default.
        Assert.Equal(-1, PlayerPrefs.GetInt("TaskVersion", -1));

        // A copy of the bundled task file placed in the cache is read when the window is reopened.
        Directory.CreateDirectory(StaticData.SavePath + "/cache1/data/xml/TesewanfaXml");
        File.Copy(Path.Combine(System.AppContext.BaseDirectory, "www/data/xml/TesewanfaXml/fbxt.xml"), StaticData.SavePath + "/cache1/data/xml/TesewanfaXml/fbxt.xml");
        UIMsgReceive.instance.uiToui(new Msgparam((int)EventTypes.OpenCloseWindow_Event, 0));
        Host.Frame();
        Scenes.Open("日常任务", null, null);
        Host.Run(0.5f);
        Assert.Contains(Cards(Scenes.Child<TaskActivity>(UIMsgReceive.instance)), c => c.Name == "击杀精英boss");

        // Points the server at loopback port 9 so downloads fail. The finally block restores the
        // address so later tests are unaffected.
        string server = StaticData.MAINURL;
        StaticData.MAINURL = "http://127.0.0.1:9/";
        try
        {
            board = Scenes.Board("每日活动");
            Host.Run(0.5f);
            // When the download fails, the activity board still fills and the loading indicator is
            // cleared.
            Assert.Equal("每日签到", Cards(board)[0].NameLabel.text);
            Assert.False(UIMsgReceive.instance.JiaZai.activeSelf);
            board = Scenes.Board("日常任务");
            Host.Run(0.5f);
            Assert.Equal("击杀地图boss", Cards(board)[0].NameLabel.text);
        }
        finally { StaticData.MAINURL = server; }
    }

    [Fact]
    public void CardsArePlacedFourAPageAndThePointsAndDragsTurnThePage()
    {
        TaskActivity board = Open("每日活动");
        List<TaskActivityObj> cards = Cards(board);
        // Twelve cards are built, and the 符文禁地 entry is left out unless IsOpenFW is set.
        Assert.Equal(12, cards.Count);
        Assert.DoesNotContain(cards, c => c.Name == "符文禁地");
        Assert.Equal(2268f, cards[9].transform.localPosition.x);
        Assert.Equal(2520f, cards.Find(c => c.ID == 12).transform.localPosition.x);
        Assert.Equal(3024f, cards.Find(c => c.ID == 13).transform.localPosition.x);
        Assert.False(UIMsgReceive.instance.JiaZai.activeSelf);
        // The current page's dot uses quan_b and every other dot uses quan_a.
        Assert.Equal(new[] { "quan_b", "quan_a", "quan_a", "quan_a" }, board.DownPoints.ConvertAll(p => p.BG.spriteName));

        // Clicking a dot plays the click sound at once; one frame later the second page is current
        // and the strip sits at x -1272.
        Host.Click(board.DownPoints[1].mButton.gameObject);
        Assert.True(UIMsgReceive.instance.ClickAudio.isPlaying);
        Host.Frame();
        Assert.Equal(new[] { "quan_a", "quan_b", "quan_a", "quan_a" }, board.DownPoints.ConvertAll(p => p.BG.spriteName));
        Assert.Equal(-1272f, board.ObjTran.localPosition.x);

        // A 200-unit leftward drag on a card turns the page: CurPage becomes 2 and x becomes
        // -2280.
        Host.Drag(cards[4].gameObject, new Vector2(-200, 0));
        Host.Frame();
        Assert.Equal(2, board.CurPage);
        Assert.Equal(-2280f, board.ObjTran.localPosition.x);

        // The first card's go button moves the player to map m1.
        cards[0].OnGoClick();
        Host.Frame();
        Assert.Equal("m1", Global.mInterClient.mMap.mMap_ID);

        board = Scenes.Board("每日活动");
        // IsOpenFW is set before the cards are built, so the hidden entry now appears at x 2520.
        UIMsgReceive.instance.IsOpenFW = true;
        Host.RunUntil(() => board.ObjTran.childCount > 0, 10);
        Assert.Equal(2520f, Cards(board).Find(c => c.Name == "符文禁地").transform.localPosition.x);
    }
}
