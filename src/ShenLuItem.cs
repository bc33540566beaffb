/*
 * An item icon cell. Init stores a type ID, starts loading its icon through the shared loader and
 * reads the item quality, which decides the colored frame that StartItemEffect draws.
 * StartItemEffect runs once from Init and again from LoadDone, so the frame follows whatever
 * texture is present at each point. A click opens the shared tip panel, but only once a texture is
 * shown.
 */
using UnityEngine;
using InterSource;
using InterMsg;
public class ShenLuItem : MonoBehaviour
{

    public int itemId;
    public UITexture itemTexture;
    public GameObject frame;
    public string iconHead;
    public GameObject loading;
    string str;
    public Shader Item_Shader;
    public UISprite ItemEffect;
    private string ImageFormat = ".png";
    private string EffectColor = string.Empty;
    private bool OpenEffect = false;
    private int quality;
    private Material itemMat;
    void Awake()
    {
        loading.SetActive(false);
    }

    public void Init(int i)
    {
        itemId = i;

        SetIcon();
        // The quality is read after the load starts, and LoadDone's frame update relies on it.
        quality = Global.mInterClient.mItemDesp2[itemId].mQuality;
        StartItemEffect();
    }

    public void OnClick()
    {
        if (itemTexture.mainTexture == null)
        {
            return;
        }
        // The tip panel keeps frame as its target, and frame is made visible.
        Global.uiMsgReceive.itemTipPanel.Init(null, itemId, "", true, true, -1);
        Global.uiMsgReceive.itemTipPanel.mTargetTip = frame;
        frame.SetActive(true);
    }

    public void SetIcon()
    {
        loading.SetActive(true);
        // The path is data/i/ plus the ID plus .png, for example data/i/3001.png.
        str = "data/i/" + itemId + ImageFormat;
        Global.netload.LoadData(str, LoadDone, itemTexture);
    }
    /// <summary>
    /// With null data, the loading indicator stays visible. Each successful load builds a new
    /// material from Item_Shader and destroys the previous one.
    /// </summary>
    void LoadDone(object retValue, object param)
    {
        byte[] data = (byte[])retValue;


        if (data == null)
        {
            return;
        }

        Texture2D texture = Global.byte2texture(data);

        if (texture != null)
        {

            if (itemMat != null)
            {
                Destroy(itemMat);
            }
            itemMat = new Material(Item_Shader);

            itemMat.mainTexture = texture;
            itemTexture.material = itemMat;

            itemTexture.MakePixelPerfect();
        }
        // The loading indicator hides only once a texture is set, whether by this load or an
        // earlier one.
        if (itemTexture.mainTexture != null)
        {
            loading.SetActive(false);
        }
        StartItemEffect();
    }
    void StartItemEffect()
    {
        // With no texture, an empty color draws the default frame and EffectColor is not updated.
        if (itemTexture.mainTexture == null)
        {
            //无物品则添加默认装备框
            EquipUtil.AddItemEffect(ItemEffect, string.Empty, null);
            return;
        }

        EffectColor = EquipUtil.GetEffectColor(quality, null);

        ItemEffect.atlas = Global.uiMsgReceive.Res_ItemEffect;
        OpenEffect = true;


        if (OpenEffect && ItemEffect != null && ItemEffect.atlas != null && EffectColor != string.Empty)
        {
            if (ItemEffect.gameObject.activeSelf == false)
            {
                ItemEffect.gameObject.SetActive(true);
            }
            EquipUtil.AddItemEffect(ItemEffect, EffectColor, null);
            if (ItemEffect.color.a < 98 || ItemEffect.color.a > 102)
            {
                ItemEffect.color = Color.white;
            }
        }
        // An empty color or a missing atlas hides the effect sprite.
        if (!OpenEffect || ItemEffect.atlas == null || EffectColor == string.Empty)
        {
            if (ItemEffect != null && ItemEffect.gameObject.activeSelf)
            {
                ItemEffect.gameObject.SetActive(false);
            }
        }
    }

}
