// Stand-in for the game server and the client's connection to it (Global.mInterClient): the player's
// character, the map, the cache of item descriptions, and the requests the game's scripts send.
using System.Collections.Generic;
using InterMsg;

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
    public InterCharacter mMainCharacter = new InterCharacter();
    public InterMap mMap = new InterMap();
    public Dictionary<int, InterItemDef> mItemDesp2 = new Dictionary<int, InterItemDef>();

    public void GetItemDesp(int typeId, string param)
    {
        throw new System.NotImplementedException("Game core: UI root, message bus, game server stand-in, item icons (ShenLuItem, ZXJLItem)");
    }

    public string GetItemAttribute(InterItemDef def)
    {
        throw new System.NotImplementedException("Game core: UI root, message bus, game server stand-in, item icons (ShenLuItem, ZXJLItem)");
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
