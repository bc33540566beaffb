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
        private static readonly Dictionary<int, List<MsgHandler>> listeners = new Dictionary<int, List<MsgHandler>>();

        public static void AddListener(int id, MsgHandler handler)
        {
            if (!listeners.TryGetValue(id, out List<MsgHandler> list))
            {
                list = new List<MsgHandler>();
                listeners[id] = list;
            }
            if (!list.Contains(handler))
            {
                list.Add(handler);
            }
        }

        public static void RemoveListener(int id, MsgHandler handler)
        {
            if (listeners.TryGetValue(id, out List<MsgHandler> list))
            {
                list.Remove(handler);
            }
        }

        public static void SendMessage(int id, object param)
        {
            if (listeners.TryGetValue(id, out List<MsgHandler> list))
            {
                foreach (MsgHandler handler in list.ToArray())
                {
                    handler(param);
                }
            }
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
