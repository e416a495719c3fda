using UnityEngine;

public class CTutorialDungeonDefine : MonoBehaviour
{
	public static readonly int MAP_ID = 0;
	public static readonly int DESTORY_CHAR_UID = 0x03000003;
	/// <summary>
	/// Boss stages from this index on are the hard mode.
	/// </summary>
	public static readonly int BOSS_HARD_DONGEON_IDX = 10006;

	/// <summary>
	/// 튜토리얼 던전에서 off 시켜줘야할 버튼(들)의 카테고리
	/// </summary>
	public static readonly int[] DISABLE_BUTTON_DUN_CATEGORY = new int[]
	{
		(int)Define.UIButtonFunction.None,
		(int)Define.UIButtonFunction.DungeonReset,
	};
}
