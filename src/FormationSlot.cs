using UnityEngine;

/// <summary>
/// One formation scroll slot, an equip slot or an inventory row: the scroll it holds (type,
/// count, server uid, item index), whether it is equipped, and for equip slots whether the
/// village level has opened it.
/// </summary>
public class FormationSlot : MonoBehaviour
{
	public UILabel lbName;
	public UILabel lbAmount;
	public UISprite spIcon;
	public UISprite spClickWaitEffect;
	public GameObject equipMark;
	public GameObject cover;

	public FORMATION_BUFF_TYPE type;
	public int count;
	public int uid;
	public int itemXMLIdx;
	public bool isEquiped;
	public bool isOpened;

	public void setLabel(string text)
	{
		lbName.text = text;
	}

	public void setEquip(bool equiped)
	{
		isEquiped = equiped;
		equipMark.SetActive(equiped);
	}

	/// <summary>
	/// An opened slot drops its cover; a closed one keeps it.
	/// </summary>
	public void setOpenCover(bool open)
	{
		isOpened = open;
		cover.SetActive(!open);
	}
}
