namespace InterSource
{
    /// <summary>A message to the UI root: its type and what goes with it.</summary>
    public class Msgparam
    {
        public int msgType;
        public int num;
        public object param;

        public Msgparam() { }

        public Msgparam(int type, int n) : this(type, n, null) { }

        public Msgparam(int type, int n, object param)
        {
            msgType = type;
            num = n;
            this.param = param;
        }
    }

    public enum SOURCEUI
    {
        CTRL_UI = 30010,
    }

    public static class StaticData
    {
        /// <summary>The resource server (CDN) that data files and icons come from.</summary>
        public static string MAINURL = ResourceServer.Address;

        /// <summary>Where downloaded files are kept.</summary>
        public static string SavePath { get { return UnityEngine.Application.persistentDataPath; } }
    }
}
