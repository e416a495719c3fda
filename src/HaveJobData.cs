using UnityEngine;
using SimpleJSON;

/// <summary>
/// Field widths (byte, short) follow the packed per-job record this holds.
/// </summary>
public class HaveJobData
{
	public int JobNumber;
	public int JobIndex;
	public int JobValue;
	public byte JobStrengthen;
	public short Level;
	public int Exp;
	public short EquipWeapon;
	public byte StrengthenWeapon;
	public short EquipArmor;
	public byte StrengthrnArmor;
	public short EquipGem;
	public byte StrengthenGem;
	public byte SK1Strengthen;
	public byte SK2Strengthen;
	public byte PassiveStrengthen;
}
