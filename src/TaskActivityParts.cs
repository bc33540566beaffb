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

    public UILabel NameLabel;
    public UILabel TimeLabel;
    public UILabel LevelLabel;
    public UILabel DropLabel;
    public UILabel DespLabel;

    /// <summary>Shows the card's values on its labels.</summary>
    public void SetDate()
    {
        NameLabel.text = Name;
        TimeLabel.text = mTime;
        LevelLabel.text = Level;
        DropLabel.text = Drop;
        DespLabel.text = Desp;
    }

    /// <summary>The go button: runs the card's position as a link.</summary>
    public void OnGoClick()
    {
        XmlDataParse.mInstance.ParseLinkText(GoPos, string.Empty, false, 0);
    }
}

/// <summary>Shows the board's page CurPage, four cards (1008 wide) a page, and turns it when the cards are dragged.</summary>
public class TaskActivityDrag : MonoBehaviour
{
    public TaskActivity mTaskActivity;

    private float dragX;

    void Update()
    {
        mTaskActivity.ObjTran.localPosition = new Vector3(-264 - 1008 * mTaskActivity.CurPage, 62, 0);
    }

    void OnDrag(Vector2 delta)
    {
        dragX += delta.x;
    }

    void OnPress(bool isPressed)
    {
        int page = mTaskActivity.CurPage + (dragX < -100 ? 1 : dragX > 100 ? -1 : 0);
        if (!isPressed && page >= 0 && page < mTaskActivity.DownPoints.Count)
        {
            mTaskActivity.Page_Click(mTaskActivity.DownPoints[page]);
        }
        dragX = 0;
    }
}

/// <summary>A page point under the board.</summary>
public class TaskActivityPoint : MonoBehaviour
{
    public int Index;
    public UILabel Num;
    public UIButton mButton;
    public UISprite BG;
}
