using UnityEngine;
using InterMsg;

/// <summary>
/// One reward slot: shows an item icon, its count and a quality effect, and opens the item tip when
/// clicked.
/// </summary>
public class ZXJLItem : MonoBehaviour 
{
	/// <summary>
	/// 数量文本
	/// </summary>
	public UILabel countLable=null;

	/// <summary>
	/// 物品图片texture
	/// </summary>
	public UITexture itemTexture=null;
	
	/// <summary>
	/// 物品特效
	/// </summary>
    public UISprite ItemEffect = null;

    /// <summary>
    /// 装备选中框
    /// </summary>
    public GameObject frame=null;
	
	/// <summary>
    /// 加载中
    /// </summary>
    public GameObject loading = null;

    private int itemCount =0;

    private bool OpenEffect = false;

    // 自己唯一的物品装备ID
    private int itemId = 0; 

    // 配置表中的物品装备类型ID
    private string iconId=string.Empty;
    private string str = string.Empty;
    public Shader Item_Shader;
    
    private string EffectColor = string.Empty;//调色板中ItemEffectPalette有三种颜色，粉，蓝，黄 
    
    private int quality = 0;//物品品质

    private string ImageFormat = ".png";

    private Material itemMat;

        void Awake()
        {
            // 默认设置为加载中
            loading.SetActive(false);
        }

        public void Init(int i,int count)
        {
            // The count label is cleared here and set only when count > 0.
            countLable.text = string.Empty;
            itemCount = count;
            itemId = i;
            loading.SetActive(true);

            // 设置物品贴图
            lock (Global.mInterClient.mItemDesp2)
            {
                if (!Global.mInterClient.mItemDesp2.ContainsKey(itemId))
                {
                    // On a cache miss the description is fetched and OnGetDesp does the same setup
                    // later.
                    EquipUtil.GetDesp(itemId, OnGetDesp, null);
                }
                else
                {
                    quality = Global.mInterClient.mItemDesp2[itemId].mQuality;//物品的品质
                    iconId = ToolsID2String.tran(Global.mInterClient.mItemDesp2[itemId].mIconID);
                    SetIcon();
                    if (itemCount > 0)
                    {
                        //数量标签设置显示
                        countLable.text = Global.GetShortNum(itemCount);
                    }
                    StartItemEffect();
                }
            }
        }

// 网络加载外带参数
	class LoadParam
	{
		public string IconID;
		public UITexture ItemTex;
	}
	
	/// <summary>
	/// 物品选中事件
	/// </summary>
	public void OnClick()
    {
		// Clicks are ignored until an icon texture has loaded.
		if (itemTexture.mainTexture == null)	// null不弹出
		{
			return;
		}
        //把点击到的itemID传递过去
        Global.uiMsgReceive.itemTipPanel.Init(null, itemId);
        Global.uiMsgReceive.itemTipPanel.mTargetTip = frame;
        frame.SetActive(true);
    }
    

	/// <summary>
	/// 根据品质设置光图片
	/// </summary>
	public void SetIcon()
	{
		// The icon is loaded from "data/i/<iconId>.png".
		str = "data/i/" + iconId + ImageFormat;
		LoadParam param = new LoadParam();
        param.IconID = iconId + ImageFormat;
		param.ItemTex = itemTexture;
        Global.netload.LoadData(str, LoadDone, param);
	}
	
	// 网络图标加载
	void LoadDone(object retValue, object param)
	{
		byte[] val = (byte[])retValue;
		if (val == null)
		{
			return;
		}
		Texture2D texture = Global.byte2texture(val);
		if (texture != null)
		{
			// Each load makes a new material using Item_Shader, so the icon does not share the
			// atlas material; the one from the previous load is destroyed.
			if (itemMat != null)
			{
				Destroy(itemMat);
			}
			itemMat = new Material(Item_Shader);
			itemMat.mainTexture = texture;
			itemTexture.material = itemMat;
            itemTexture.MakePixelPerfect();
		}

		if (itemTexture.mainTexture != null)
		{
            loading.SetActive(false);
		}
		StartItemEffect();

	}
	
	private void StartItemEffect()
    {
        // Called right after SetIcon starts an async load, this clears a reused slot's effect;
        // LoadDone calls it again once the texture is set.
        if (itemTexture.mainTexture == null)
        {
            EquipUtil.AddItemEffect(ItemEffect, string.Empty);
            return;
        }
		EffectColor=EquipUtil.GetEffectColor(quality);//根据品质返回特效图名称
        ItemEffect.atlas = Global.uiMsgReceive.Res_ItemEffect;
        OpenEffect = true;

        if (OpenEffect && ItemEffect != null && ItemEffect.atlas != null && EffectColor != string.Empty)
        {
            if (!ItemEffect.gameObject.activeSelf)
            {
                ItemEffect.gameObject.SetActive(true);
            }
            EquipUtil.AddItemEffect(ItemEffect, EffectColor);

            // The alpha check allows a range from 98 to 102.
            if (ItemEffect.color.a < 98.0f || ItemEffect.color.a > 102.0f)
            {
                ItemEffect.color = Color.white;//调用一次，否则不起效
            }
        }

        // Hides the effect object whenever no effect color applies to the item's quality.
        if (!OpenEffect || ItemEffect.atlas == null || EffectColor == string.Empty)
        {
            if (ItemEffect != null && ItemEffect.gameObject.activeSelf)
            {
                ItemEffect.gameObject.SetActive(false);
            }
		}
    }
	
	private void OnGetDesp(InterItemDef itemdef,object param)
    {
		quality = itemdef.mQuality;//物品的品质
		iconId = ToolsID2String.tran(itemdef.mIconID);
        SetIcon();
        if (itemCount > 0)
        {
            countLable.text = Global.GetShortNum(itemCount);
        }
        StartItemEffect();
	}
	
}
