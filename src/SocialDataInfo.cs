/*
 * Data component holding a user's level, job table ID, user code and character name, starting at
 * zero or empty.
 */
using UnityEngine;

public class SocialDataInfo : MonoBehaviour {
	public int Level = 0;
	public int JobTblID = 0;
	public int UserCode = 0;
	public string charName = string.Empty;
}
