/*
 * Serializable record for one shop entry: item index, amount, purchase type, gacha flags and
 * display strings such as icon, label, price and product ID. ToString joins most fields into one
 * comma-separated line for logging.
 */
using UnityEngine;
using System;

[Serializable]
public class ShopInfoData {
	public int ShopGroup;
	public int ItemIndex;
	public int amount;
	public shopBuyType buyType;
	public bool b_gacha;
	public int gachaCategory;
	/// <summary>
	/// String fields start as empty strings rather than null.
	/// </summary>
	public string icon = string.Empty;
	public string labelName = string.Empty;
	public string price = string.Empty;
	public string buyTypeIconName = string.Empty;
	public string productID = string.Empty;
	public string FreeTime = string.Empty;

	public override string ToString() {
		// ShopGroup is the one field left out of this output.
		return "ItemIndex:" + ItemIndex
			+ ", icon:" + icon
			+ ", labelName:" + labelName
			+ ", amount:" + amount
			+ ", price:" + price
			+ ", buyType:" + buyType
			+ ", buyTypeIconName:" + buyTypeIconName
			+ ", productID:" + productID
			+ ", b_gacha:" + b_gacha
			+ ", gachaCategory:" + gachaCategory
			+ ", FreeTime:" + FreeTime;
	}
}
