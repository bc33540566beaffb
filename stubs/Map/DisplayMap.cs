// Stand-in for the game's map renderer, which is not part of these scripts: the player on the map
// (mTarget), the walking and task flags, the players standing on the middle layer's cells, and the
// route that the auto-walk keeps.
using System.Collections.Generic;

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
    public static string mServerId = "1";
    public static string mServerName = "一区";

    /// <summary>The route of the auto-walk: map, cell and the target to walk to there.</summary>
    public static string mRoute;

    /// <summary>Walks the player across maps to the cell, then to the target.</summary>
    public static void CrossAutoFindRoad(string map, int x, int y, string target, int mode, bool fly)
    {
        mRoute = map + "," + x + "," + y + "," + target;
        mIsCrossAuto = true;
        if (mTarget != null) mTarget.mMoving = true;
    }
}

public class DisplayObjectPlayer
{
    public string mName;
    public bool mMoving;

    public void StopMove()
    {
        mMoving = false;
    }
}

/// <summary>A layer of the map: who stands on which cell.</summary>
public class MapLayer
{
    private readonly Dictionary<int, DisplayObjectPlayer> cells = new Dictionary<int, DisplayObjectPlayer>();

    public void Place(DisplayObjectPlayer player, int x, int y)
    {
        cells[x * 100000 + y] = player;
    }

    public DisplayObjectPlayer find_object_position(int x, int y)
    {
        DisplayObjectPlayer player;
        return cells.TryGetValue(x * 100000 + y, out player) ? player : null;
    }
}
