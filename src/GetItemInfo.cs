/*
 * Item record, plus a singleton holding one current ItemInfo through ITEMINFO.
 */
using UnityEngine;

public class ItemInfo
{
	public	int		ITEM_DB;
	public	int		ITEM_INDEX;
	public	int		ITEM_STR;
	public	string	ITEM_Name;
}

public class GetItemInfo : Singleton<GetItemInfo>
{
	public	ItemInfo	_ItemInfo;
	
	public	ItemInfo	ITEMINFO{get{return	_ItemInfo;} set{_ItemInfo = value;}}
}
