/// <summary>
/// Item table indexes of the currencies a reward can grant instead of an inventory item. The
/// files show 8001 (Define.BattleCoin), 8100 (feather), 8101 (Define.HEART_INDEX), 8104 (gold)
/// and 9013 (the gold box); the others take the free numbers of the same range.
/// </summary>
public enum Goods_Type
{
	AsscociationCoin = 8001,
	Feather = 8100,
	Heart = 8101,
	Diamond = 8102,
	Energy = 8103,
	Gold = 8104,
	Coin = 8105,
	LoveGem = 8106,
	Energybox = 8107,
	Energioncore = 8108,
	Goldbox = 9013,
}
