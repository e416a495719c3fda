namespace Define {
	/// <summary>
	/// An item's kind as the item table gives it (the numbers of ItemKindIndex, which UpdateItemInven
	/// compares with itemData.kind).
	/// </summary>
	public enum ItemType
	{
		Gem = 2,
		Weapon = 3,
		Armor = 4,
	}
}
