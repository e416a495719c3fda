/*
 * Declares enums naming a shop purchase's payment kind and a display state.
 */
using UnityEngine;

public enum shopBuyType
{
	free,
	gold,
	diamond,
	battlecoin,
	heart,
	realMoney,
}

public enum viewModelType
{
	Show,
	NowShow,
}
