/*
 * Formats a price with digit grouping and no decimals: 1234567 gives "1,234,567" in en-US.
 */
using UnityEngine;


public class UtilLabel
{
    public static string GoodsLabel(float price)
    {
        string tempText = string.Empty;

        tempText = string.Format("{0}", price.ToString("n0"));

        return tempText;
    }
}
