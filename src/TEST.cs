/*
 * Holds two integer constants, TEST_MAX_HP and TEST_MAX_ATT.
 */
using UnityEngine;

public class TEST
{
	public const int TEST_MAX_HP = 4000000;
	public const int TEST_MAX_ATT = 40000;
}
