// Stand-in for the game's map renderer, which is not part of these scripts: the player on the map
// (mTarget), the walking and task flags, the middle layer's objects, and the route the auto-walk keeps.
public static class DisplayMap
{
    public static DisplayObjectPlayer mTarget;
    public static bool mIsDoTask;
    public static bool mIsDoingTask;
    public static bool mIsCrossAuto;
    public static int mWalk;
    public static MapLayer mLayerMid = new MapLayer();
    public static string mLastFindMap;
    public static int mLastFindMapX;
    public static int mLastFindMapY;
    public static string mLastFindTargetName;
    public static float UICameraSize = 1f;
    public static string mServerId = string.Empty;
    public static string mServerName = string.Empty;

    public static void CrossAutoFindRoad(string map, int x, int y, string target, int mode, bool fly)
    {
        throw new System.NotImplementedException("Objective row and small assistant (TuJingItem, SmallAssistantPanel)");
    }
}

public class DisplayObjectPlayer
{
    public string mName;

    public void StopMove()
    {
        throw new System.NotImplementedException("Objective row and small assistant (TuJingItem, SmallAssistantPanel)");
    }
}

public class MapLayer
{
    public DisplayObjectPlayer find_object_position(int x, int y)
    {
        throw new System.NotImplementedException("Objective row and small assistant (TuJingItem, SmallAssistantPanel)");
    }
}
