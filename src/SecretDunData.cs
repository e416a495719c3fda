using System;

/// <summary>
/// One secret dungeon of the list: who opened it, the dungeon (0 while it waits to open), its
/// server id, when it opens, and whether the player's own one is cleared.
/// </summary>
public class SecretDunData
{
	public int OpenUserCode;
	public string CharName;
	public int db_idx;
	public int job_voc;
	public short SecretIndex;
	public DateTime SecretOpenTime;
	public bool clearFlag;
}
