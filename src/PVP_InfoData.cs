/*
 * Holds PVP creature data (a type byte, slot position and summed stats) with Grade defaulting to
 * 4, while rivalPlayerData separately pairs a user code with a name.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using SimpleJSON;


[System.Serializable]
public class PVP_InfoData : CreatureData
{
	public byte	Type;
	public int	pos;

	public float total_HP;
	public float total_MP;
	public float total_minATK;
	public float total_maxATK;
	public float total_DEF;
	public float total_CRI;
	public float total_DOD;
	public float total_HIT;

	public enum TYPE
	{
		CHAR = 0,
		MONSTER,
		MAX
	}

	public PVP_InfoData()
	{
		Grade = 4;
	}
}

public class rivalPlayerData 
{
	public int UserCode;
	public string CharID = "테스트";

	public rivalPlayerData(){}

	/// <summary>
	/// Replaces the default CharID along with the user code.
	/// </summary>
	public void setData(int in_userCode, string in_name)
	{
		UserCode = in_userCode;
		CharID = in_name;
	}
}
