// Stand-in for the game server and the client's connection to it (Global.mInterClient): the player's
// character, the map and the item table come from its data file, GameServer/server.json. Requests are
// answered on a later frame, as a network reply would be.
using System;
using System.Collections.Generic;
using System.IO;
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

    public class ServerData
    {
        public InterCharacter character;
        public string map;
        public List<ItemRecord> items;
    }

    public InterCharacter mMainCharacter;
    public InterMap mMap = new InterMap();
    public Dictionary<int, InterItemDef> mItemDesp2 = new Dictionary<int, InterItemDef>();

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
        Reply(() =>
        {
            ItemRecord item = Item(typeId);
            if (item != null)
            {
                mItemDesp2[typeId] = new InterItemDef { mTypeID = item.id, mName = item.name, mQuality = item.quality, mIconID = item.icon, mComatEffectiveness = item.power };
            }
        });
    }

    /// <summary>The item's attributes as the tip's markup.</summary>
    public string GetItemAttribute(InterItemDef def)
    {
        return Item(def.mTypeID).tip;
    }

    public void IconTalk(string npc, string param, string code)
    {
        throw new System.NotImplementedException("Equipment obtain-way screen (EquipObtainWayPanel, EquipObtainWayItem, EquipObtainWayRow, EquipObtainWayStarItem)");
    }

    public void ReqAchGift(int id)
    {
        throw new System.NotImplementedException("New-feature and achievement pop-ups (NewFunctionNotice)");
    }

    public void VcoinShopList(int page, int type)
    {
        throw new System.NotImplementedException("Accessory upgrade screen (NewMedal)");
    }
}
