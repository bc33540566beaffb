// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture, UIAtlas): the members the game's
// scripts call, holding what a widget would draw; the host's screen dump shows it.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected AspectRatioSource mKeep = AspectRatioSource.Free;
    [SerializeField] protected float mAspect = 1f;

    public Color color { get { return mColor; } set { mColor = value; } }

    /// <summary>Keeping a ratio takes the current one; setting the named side then sets the other.</summary>
    public AspectRatioSource keepAspectRatio
    {
        get { return mKeep; }
        set
        {
            mKeep = value;
            if (value != AspectRatioSource.Free && mHeight != 0) mAspect = (float)mWidth / mHeight;
        }
    }

    public int width
    {
        get { return mWidth; }
        set
        {
            mWidth = value;
            if (mKeep == AspectRatioSource.BasedOnWidth) mHeight = Mathf.RoundToInt(value / mAspect);
        }
    }

    public int height
    {
        get { return mHeight; }
        set
        {
            mHeight = value;
            if (mKeep == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(value * mAspect);
        }
    }

    /// <summary>Snaps the widget to whole pixels; widgets with an image of their own also take its size.</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y), p.z);
    }
}

public class UILabel : UIWidget
{
    [SerializeField] private string mText = string.Empty;
    public Color gradientTop = Color.white;
    public Color gradientBottom = Color.white;

    public string text { get { return mText; } set { mText = value; } }

    internal override string Describe() { return "label \"" + mText + "\""; }
}

public class UISprite : UIWidget
{
    [SerializeField] private UIAtlas mAtlas;
    [SerializeField] private string mSpriteName = string.Empty;

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

    /// <summary>Takes the sprite's own size from the atlas.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData sprite = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
        if (sprite == null) return;
        mWidth = sprite.width;
        mHeight = sprite.height;
    }

    internal override string Describe() { return "sprite \"" + mSpriteName + "\" " + mWidth + "x" + mHeight; }
}

public class UITexture : UIWidget
{
    [SerializeField] private Texture mTexture;
    [SerializeField] private Material mMat;

    /// <summary>The texture set here, else the material's.</summary>
    public Texture mainTexture
    {
        get { return mTexture != null ? mTexture : mMat != null ? mMat.mainTexture : null; }
        set { mTexture = value; }
    }

    public Material material { get { return mMat; } set { mMat = value; } }

    /// <summary>Takes the texture's own size.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        Texture tex = mainTexture;
        if (tex == null) return;
        mWidth = tex.width;
        mHeight = tex.height;
    }

    internal override string Describe()
    {
        Texture tex = mainTexture;
        return tex == null ? "texture none" : "texture " + tex.width + "x" + tex.height;
    }
}

public class UISpriteData
{
    public string name;
    public int width;
    public int height;
}

/// <summary>A sprite sheet: its art is a placeholder, it knows its sprites' sizes.</summary>
public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name) { return spriteList.Find(s => s.name == name); }
}
