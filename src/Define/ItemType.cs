namespace Define {
	/// <summary>
	/// An item's kind as the item table gives it (the same numbers as EquipKindType).
	/// </summary>
	public enum ItemType
	{
		Weapon = 1,
		Armor = 2,
		Gem = 3,
	}
}
