using UnityEngine;

/// <summary>
/// The popup that shows the item a present gave: its slot, its name and the amount.
/// </summary>
public class TakeItemPopup : MonoBehaviour
{
	public GameObject popup;
	public EventSlot slot;
	public UILabel lbName;

	public void showPopup(ItemData itemData, int amount)
	{
		slot.setSlotData(itemData, amount, 0);
		lbName.text = string.Format("{0} X{1}", itemData.name, amount);
		popup.SetActive(true);
	}

	public void closePopup()
	{
		popup.SetActive(false);
	}
}
