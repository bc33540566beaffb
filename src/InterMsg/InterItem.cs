namespace InterMsg
{
    /// <summary>An item type's description, as the server sends it.</summary>
    public class InterItemDef
    {
        public int mTypeID;
        public string mName;
        public int mQuality;
        public int mIconID;
        public int mComatEffectiveness;
    }

    /// <summary>An item the character owns.</summary>
    public class InterItem
    {
        public int mTypeID;
    }
}
