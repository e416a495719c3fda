/// <summary>
/// The "division" sent when extending slots: 0 is the item inventory, as Global.Slot_Division
/// holds it for UIManager.ExtendSlotCheckPopup.
/// </summary>
public enum UnlockSlotCheckPopup
{
	INVENTORY = 0,
}
