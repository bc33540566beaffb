using System.Collections.Generic;

namespace AFEngine
{
    public delegate void MsgHandler(object param);

    /// <summary>
    /// The game's message bus: handlers listen on int ids, and a message sent on an id reaches each
    /// of them.
    /// </summary>
    public static class MsgDispatch
    {
        public static void AddListener(int id, MsgHandler handler)
        {
            throw new System.NotImplementedException("Game core: UI root, message bus, game server stand-in, item icons (ShenLuItem, ZXJLItem)");
        }

        public static void RemoveListener(int id, MsgHandler handler)
        {
            throw new System.NotImplementedException("Game core: UI root, message bus, game server stand-in, item icons (ShenLuItem, ZXJLItem)");
        }

        public static void SendMessage(int id, object param)
        {
            throw new System.NotImplementedException("Game core: UI root, message bus, game server stand-in, item icons (ShenLuItem, ZXJLItem)");
        }
    }

    /// <summary>Ids of the server's replies on the bus, apart from uiToui's message types.</summary>
    public static class MsgHandlerType
    {
        public const int MsgTypeSuccessiveLevelsInfo = 30001;
        public const int MsgTypeSuccessiveLevelsRule = 30002;
    }

    public enum MsgID
    {
        MsgID_TalkWindow = 30003,
    }

    public enum ResultCode
    {
        ReqAchieveRet = 30004,
    }
}
