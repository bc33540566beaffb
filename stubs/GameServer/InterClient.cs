// Stand-in for the game server and the client's connection to it (Global.mInterClient): the player's
// character, the map and the item table come from its data file, GameServer/server.json. Requests are
// answered on a later frame, as a network reply would be.
using System;
using System.Collections.Generic;
using System.IO;
using AFEngine;
using InterMsg;
using LitJson;
using UnityEngine;

public class InterCharacter
{
    public string mName = string.Empty;
    public int mID;
    public int mLevel;
    public int mRebornLevel;
    public int mAllce;
    public int mJob;
    public int mGender;
    public string mGuildName = string.Empty;
    public int mVip;
    public int mVCoin;
    public uint mCreatTime;
    public uint mLevelUpTime;
    public Dictionary<int, InterItem> mItems = new Dictionary<int, InterItem>();
}

public class InterMap
{
    public string mMap_ID = string.Empty;
}

public class InterClient
{
    public class ItemRecord
    {
        public int id;
        public string name;
        public int quality;
        public int icon;
        public int power;
        public string tip;
    }

    public class ObtainItem
    {
        public int item;
        public string level;
        public string top;
        public string bottom;
    }

    public class ObtainStar
    {
        public string sprite;
        public string name;
        public int count;
    }

    public class ObtainRow
    {
        public string name;
        public string level;
        public string @event;
    }

    /// <summary>The ways to obtain one kind of thing, for the equipment obtain-way window.</summary>
    public class ObtainWays
    {
        public string code;
        public string title;
        public string subtitle;
        public List<ObtainItem> items;
        public List<ObtainStar> stars;
        public List<ObtainRow> rows;
    }

    public class Tier
    {
        public int id;
        public int cost;
    }

    /// <summary>One accessory kind: its talk window, its slot, the essence owned and its tiers.</summary>
    public class Accessory
    {
        public string npc;
        public int window;
        public int slot;
        public int own;
        public List<Tier> tiers;
    }

    public class Level
    {
        public string name;
        public string boss;
        public int power;
    }

    public class Chapter
    {
        public List<Level> levels;
    }

    /// <summary>The challenge levels: the chapter reached and the levels cleared in it.</summary>
    public class Successive
    {
        public int reached;
        public int cleared;
        public string rule;
        public List<Chapter> chapters;
    }

    public class ServerData
    {
        public InterCharacter character;
        public string map;
        public List<ItemRecord> items;
        public List<ObtainWays> obtainWays;
        public List<Accessory> accessories;
        public Successive successive;
    }

    public InterCharacter mMainCharacter;
    public InterMap mMap = new InterMap();
    public Dictionary<int, InterItemDef> mItemDesp2 = new Dictionary<int, InterItemDef>();

    /// <summary>Requests whose answer is not part of these scripts (the shop, the fights).</summary>
    public readonly List<string> Requests = new List<string>();

    private readonly ServerData data;

    public InterClient()
    {
        data = JsonMapper.ToObject<ServerData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameServer", "server.json")));
        mMainCharacter = data.character;
        mMap.mMap_ID = data.map;
    }

    private static void Reply(Action reply)
    {
        Host.Post(reply);
    }

    private ItemRecord Item(int typeId)
    {
        return data.items.Find(i => i.id == typeId);
    }

    /// <summary>The description arrives in mItemDesp2; an unknown item gets no answer.</summary>
    public void GetItemDesp(int typeId, string param)
    {
        Reply(() => SendDesp(typeId));
    }

    private void SendDesp(int typeId)
    {
        ItemRecord item = Item(typeId);
        if (item != null)
        {
            mItemDesp2[typeId] = new InterItemDef { mTypeID = item.id, mName = item.name, mQuality = item.quality, mIconID = item.icon, mComatEffectiveness = item.power };
        }
    }

    /// <summary>The item's attributes as the tip's markup.</summary>
    public string GetItemAttribute(InterItemDef def)
    {
        return Item(def.mTypeID).tip;
    }

    /// <summary>A talk with an npc; the answer comes as a talk window on the bus.</summary>
    public void IconTalk(string npc, string param, string code)
    {
        switch (npc)
        {
            case "getweapon":
                GetWeapon(code);
                break;
            default:
                AccessoryTalk(data.accessories.Find(a => a.npc == npc), code);
                break;
        }
    }

    /// <summary>
    /// "100" asks for the state, "1000" upgrades: with nothing in the slot the first tier is put on
    /// for its cost, else the next tier, when the essence suffices; either way the state comes back as
    /// "own#id_0_0_cost_…", "maxlevel" first when no tier is left.
    /// </summary>
    private void AccessoryTalk(Accessory kind, string code)
    {
        Reply(() =>
        {
            InterItem worn;
            mMainCharacter.mItems.TryGetValue(kind.slot, out worn);
            int next = worn == null ? 0 : kind.tiers.FindIndex(t => t.id == worn.mTypeID) + 1;
            if (code == "1000" && next < kind.tiers.Count && kind.tiers[next].cost <= kind.own)
            {
                kind.own -= kind.tiers[next].cost;
                mMainCharacter.mItems[kind.slot] = new InterItem { mTypeID = kind.tiers[next].id };
                next++;
            }
            kind.tiers.ForEach(t => SendDesp(t.id));
            string list = string.Join("_", kind.tiers.ConvertAll(t => t.id + "_0_0_" + t.cost));
            string state = kind.own + "#" + (worn != null && next >= kind.tiers.Count ? "maxlevel_" : "") + list;
            MsgDispatch.SendMessage((int)MsgID.MsgID_TalkWindow, new Dictionary<object, object> { { "windowid", kind.window }, { "talkid", 1 }, { "msg", state } });
        });
    }

    private void TalkWindow(int windowId, int talkId, string msg)
    {
        var dic = new Dictionary<object, object> { { "windowid", windowId }, { "talkid", talkId }, { "msg", msg } };
        Reply(() => MsgDispatch.SendMessage((int)MsgID.MsgID_TalkWindow, dic));
    }

    /// <summary>
    /// Window 68: talkid 0 "items@rows" for the equipment (code 100), talkid 1
    /// "title@stars@subtitle@rows" for the others.
    /// </summary>
    private void GetWeapon(string code)
    {
        ObtainWays ways = data.obtainWays.Find(w => w.code == code);
        string rows = string.Join("#", ways.rows.ConvertAll(r => r.name + "_" + r.level + "_<" + r.@event + ">"));
        if (code == "100")
        {
            string items = string.Join("#", ways.items.ConvertAll(i => Item(i.item).name + "_" + i.item + "_" + i.level + "_" + i.top + "_" + i.bottom));
            TalkWindow(68, 0, items + "@" + rows);
            return;
        }
        string stars = string.Join("#", ways.stars.ConvertAll(st => st.sprite + "_" + st.name + "_" + st.count));
        TalkWindow(68, 1, ways.title + "@" + stars + "@" + ways.subtitle + "@" + rows);
    }

    /// <summary>
    /// A chapter (-1: the one reached, or the last once every chapter is) as "chapter#reached#current#num_name_boss_power#…": current is
    /// the level to fight, 0 before the first fight and -1 once the chapter is cleared; reached is -1
    /// once every chapter is.
    /// </summary>
    public void ReqSuccessiveLevelsInfo(int chapter)
    {
        Successive game = data.successive;
        int chapterId = chapter == -1 ? Math.Min(game.reached, game.chapters.Count) : chapter;
        int current = chapterId < game.reached ? -1 : game.cleared == 0 ? 0 : game.cleared + 1;
        int reached = game.reached > game.chapters.Count ? -1 : game.reached;
        List<Level> levels = game.chapters[chapterId - 1].levels;
        var parts = new List<string> { chapterId.ToString(), reached.ToString(), current.ToString() };
        for (int i = 0; i < levels.Count; i++)
        {
            parts.Add((i + 1) + "_" + levels[i].name + "_" + levels[i].boss + "_" + levels[i].power);
        }
        string info = string.Join("#", parts);
        Reply(() => MsgDispatch.SendMessage(MsgHandlerType.MsgTypeSuccessiveLevelsInfo, info));
    }

    public void ReqSuccessiveLevelsRule()
    {
        Reply(() => MsgDispatch.SendMessage(MsgHandlerType.MsgTypeSuccessiveLevelsRule, data.successive.rule));
    }

    public void ReqSuccessiveLevelsFight(int levelId)
    {
        Requests.Add("ReqSuccessiveLevelsFight " + levelId);
    }

    public void ReqSuccessiveLevelsBack()
    {
        Requests.Add("ReqSuccessiveLevelsBack");
    }

    /// <summary>Flies the player to a cell of a map.</summary>
    public void ReqFly(string map, int x, int y)
    {
        Reply(() => mMap.mMap_ID = map);
    }

    /// <summary>Grants an achievement's reward; the answer says it is no longer to be shown.</summary>
    public void ReqAchGift(int id)
    {
        Requests.Add("ReqAchGift " + id);
        var ret = new Dictionary<object, object> { { "id", id }, { "showflag", 0 } };
        Reply(() => MsgDispatch.SendMessage((int)ResultCode.ReqAchieveRet, ret));
    }

    public void VcoinShopList(int page, int type)
    {
        Requests.Add("VcoinShopList " + page + " " + type);
    }
}
