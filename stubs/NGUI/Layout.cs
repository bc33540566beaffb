// Stand-in for NGUI's layout and scrolling parts (UIGrid, UIPanel, UIScrollView, UIScrollBar,
// UIDragScrollView): the members the game's scripts call.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    /// <summary>Lays the active children out in cells, left to right, a new line after maxPerLine (0: one line).</summary>
    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            int x = maxPerLine > 0 ? i % maxPerLine : i;
            int y = maxPerLine > 0 ? i / maxPerLine : 0;
            child.localPosition = new Vector3(cellWidth * x, cellHeight * -y, child.localPosition.z);
            i++;
        }
    }
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
    public int startingRenderQueue = 3000;
    public Vector2 clipOffset;
    public Vector4 baseClipRegion;
    public Vector2 clipSoftness;

    internal override string Describe() { return "panel alpha " + alpha; }
}

public class UIScrollView : MonoBehaviour { }

public class UIScrollBar : MonoBehaviour
{
    [SerializeField] private float mValue;
    [SerializeField] private float mSize = 1f;

    /// <summary>This game's own flag: the bar's size follows the dragged content.</summary>
    public bool Velvovan_IsChange;

    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }

    public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }

    /// <summary>Brings the bar in line with its value and size at once.</summary>
    public void ForceUpdate()
    {
        mValue = Mathf.Clamp01(mValue);
        mSize = Mathf.Clamp01(mSize);
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}
