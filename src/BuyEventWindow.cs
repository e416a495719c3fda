/*
 * Base popup for purchase events. Init loads a banner texture that depends on the language, from
 * the CDN or from Resources. setLabel copies store prices onto the matching SkuData entries.
 * OpenWindow only opens when CheckShowAble allows it. CheckShowAble stores the time it was last
 * shown in PlayerPrefsX under the name of m_optionDefine. Subclasses override CheckShowAble and
 * CloseWindow to use that stored time as a next-allowed date.
 */
using UnityEngine;
using SmartLocalization;
using System;
using System.Collections.Generic;

public class BuyEventWindow : WindowBase
{
    public OPTION_DEFINE m_optionDefine;
    public UITexture m_Image;
	public string m_TextureName = string.Empty;

	public SkuData[] m_SkuData;
    /// <summary>
    /// Set by CloseByEqualSKU; subclass CloseWindow overrides read it to push the stored date
    /// further out.
    /// </summary>
    protected bool isPurchased = false;

    private struct skuPrice
    {
        public string sku;
        public string price;
    }

    public override void OpenWindow()
    {
        if (CheckShowAble())
        {
            base.OpenWindow();
        }
    }

   	public override void CloseWindow()
    {
        base.CloseWindow();
    }
	
	public void Init()
	{
		base.Init("Window", string.Empty,true,false,false);
		
		if (m_Image == null)
		{
			return;
		}

		string textureName = m_TextureName;

		// Any language other than Korean gets the suffix "_" plus LANG_EN, so a texture named
		// Banner becomes Banner_ followed by that constant.
		if(LanguageManager.Instance.LoadedLanguage != Define.Define.LANG_KO)
		{
			textureName = m_TextureName + "_" + Define.Define.LANG_EN;
		}
		if(DunCallSample._VerCDN)
		{
            m_Image.mainTexture = CDNLoadManager.LoadTexture(textureName);
		}
		else
		{
			UnityEngine.Object obj = Resources.Load("Texture/" + textureName);
			// If the resource is missing, the texture that was there before is kept.
			if (obj != null)
			{
				m_Image.mainTexture = obj as Texture;
			}
		}
	}
	
	public void setLabel()
	{
        List<skuPrice> priceList = new List<skuPrice>();
        // Store types other than these two leave the list empty, so no label changes.
        switch (BuildDefine.storeType)
        {
            case STORE_TYPE.GOOGLE_PLAY:
                foreach (GoogleProductTemplate item in SA_Singleton<AndroidInAppPurchaseManager>.Instance.inventory.products)
                {
                    priceList.Add(new skuPrice()
                    {
                        sku = item.SKU,
                        price = item.price
                    });
                }
                break;
            case STORE_TYPE.NAVER_NSTORE:
                foreach (NIAPProductsInfo item in NIAPNativeExtension.productsInfoList)
                {
                    priceList.Add(new skuPrice()
                    {
                        sku = item.productCode,
                        price = "￦" + item.productPrice
                    });
                }
                break;
        }

        // Every SkuData whose SKU for the current store matches gets the price. SKUs with no store
        // entry keep their old label text.
        foreach (skuPrice item in priceList)
        {
            for(int i=0; i< m_SkuData.Length; i++)
            {
                if (m_SkuData[i].GetSku() == item.sku)
                {
                    m_SkuData[i].setLabel(item.price);
                }
            }
        }
    }

    public virtual bool CheckShowAble()
    {

        if (NewTutorialManger.isShowingTutorial == true)
        {
            return false;
        }
		
        // A stored tick of 0 is treated as never shown.
        long tempTick = PlayerPrefsX.GetLong(m_optionDefine.ToString());
        DateTime tempTime = new DateTime(tempTick);

        // Compares calendar dates rather than elapsed time: shown at 23:59, it may show again at
        // 00:01. Showing also records now, so a second call on the same day returns false.
        if ((DateTime.Now.Date - tempTime.Date).TotalDays >= 1 || tempTick == 0)
        {
            setDay(DateTime.Now);
            return true;
        }
        else
        {
            return false;
        }
    }

    protected void setDay(DateTime d)
    {
        PlayerPrefsX.SetLong(m_optionDefine.ToString(), d.Ticks);

    }

    public bool CloseByEqualSKU(string sku)
    {
        for (int i = 0; i < m_SkuData.Length; i++)
        {
            if (m_SkuData[i].GetSku() == sku)
            {
                isPurchased = true;
                CloseWindow();
            }
        }
        // Returns the field, so it stays true if an earlier call matched, even when this SKU does
        // not.
        return isPurchased;
    }

    public void OnClickItem(SkuData data)
    {
        if (EventStore._EventStore)
        {
            // The payload request runs as a coroutine on this window and is skipped when no
            // EventStore instance exists.
            StartCoroutine(EventStore._EventStore.GetPayloadAPI(data.GetSku()));
        }
    }

	public void OnClickRefundBtn()
	{
		if(LanguageManager.Instance.CurrentlyLoadedCulture.languageCode == Define.Define.LANG_KO)
		{
			Application.OpenURL(Define.Define.refund_url_ko);
		}
		else
		{
			Application.OpenURL(Define.Define.refund_url_en);
		}
	}
	/// <summary>
	/// One entry per SkuData, in order, taken from GetSku for the current store.
	/// </summary>
	public List<string> GetSkuList()
	{
		List<string> skulist = new List<string>();
		for(int i=0;i<m_SkuData.Length;i++)
		{
			skulist.Add(m_SkuData[i].GetSku());
		}
		
		return skulist;
	}
}
