/*
 * Holds one product's store IDs and price label. GetSku picks the ID for the current store type,
 * and setLabel writes the price when a label is assigned.
 */
using UnityEngine;

public class SkuData : MonoBehaviour
{
    public UILabel m_label;
    public string GoogleSKU;
    public string NaverProductID;

    public void setLabel(string price)
    {
        if (m_label)
        {
            m_label.text = price;
        }
    }

	public string GetSku()
    {
        // Store types other than the two below return an empty string, which matches no store
        // product.
        string sku = string.Empty;
        switch (BuildDefine.storeType)
        {
            case STORE_TYPE.GOOGLE_PLAY:
                sku = GoogleSKU;
                break;
            case STORE_TYPE.NAVER_NSTORE:
                sku = NaverProductID;
                break;
        }
        return sku;
    }

    public void OnClickItem()
    {

    }
}
