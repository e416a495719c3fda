/*
 * Sentinel ints that can appear in dungeon index lists; HIDDEN makes NaviListWindow hide every
 * entry.
 */
using UnityEngine;


public class NAVI_LIST_TYPE {

	// 2중 방어해주는 센스
	public static readonly int HIDDEN = 99999;
	public static readonly int ONLY_UPGRADE = 100000;
	public static readonly int ONLY_CRAFT = 100001;
	public static readonly int ONLY_BOSSDUNGEON = 100002;
}
