using UnityEngine;

/// <summary>One card of the activity board.</summary>
public class TaskActivityObj : MonoBehaviour
{
    public string Type;
    public int ID;
    public string Name;
    public string NameID;
    public string TimeState;
    public string mTime;
    public string GoPos;
    public string Level;
    public string Drop;
    public string Desp;
    public TaskActivityDrag mTaskActivityDrag;

    public void SetDate()
    {
        throw new System.NotImplementedException("Daily activities and tasks board (TaskActivity)");
    }
}

/// <summary>Turns the board's pages when its cards are dragged.</summary>
public class TaskActivityDrag : MonoBehaviour
{
    public TaskActivity mTaskActivity;
}

/// <summary>A page point under the board.</summary>
public class TaskActivityPoint : MonoBehaviour
{
    public int Index;
    public UILabel Num;
    public UIButton mButton;
    public UISprite BG;
}
