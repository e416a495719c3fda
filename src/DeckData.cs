/*
 * Keeps three decks numbered 1 to 3, each with positions 1 to 4, and every slot stores a creature
 * index where 0 means empty. The player character is not stored in a slot. Its position lives in
 * CharacterData.DECKPOS, and the slot it occupies is kept at 0. Init must run first, since every
 * lookup indexes the dictionaries it builds. Server responses fill the decks through SetDeckData,
 * and SwitchDeckPos moves slots while keeping the character's position in step.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SimpleJSON;
using GameUtils;

public class DeckInfo {
	/// <summary>
	/// Holds 0 for an empty slot; otherwise it holds the pet's DBIndex.
	/// </summary>
	public int RobbyCreatureDataIndex;
	public DeckInfo()
	{
		RobbyCreatureDataIndex = 0;		
	}
}
public class DeckData {
	public Dictionary<int, Dictionary<int, DeckInfo>> m_deckList;

	private int m_curDeckNum = 1;
	public int CurDeckNum {
		get { return m_curDeckNum;}
		// Values outside 1 to 3 are clamped, so 0 becomes 1 and 5 becomes 3. After Init,
		// GetCurDeck therefore always finds a deck.
		set {m_curDeckNum = Mathf.Clamp(value, 1, 3);}
	}

	public DeckData()
	{
	}

	public void Init()
	{
		m_deckList = new Dictionary<int, Dictionary<int, DeckInfo>>();

		for(int i = 1; i <= 3; i++)
		{
			Dictionary<int, DeckInfo> posList = new Dictionary<int, DeckInfo>();
			for(int j = 0; j < 4; j++)
			{
				DeckInfo deckInfo = new DeckInfo();
				posList.Add(j + 1, deckInfo);
			}

			m_deckList.Add(i, posList);
		}
	}

	/// <summary>
	/// Reads the keys pos1_info through pos4_info. A missing key leaves its slot untouched. "char"
	/// empties the slot and passes the node to the character data, "0" empties it, and any other
	/// value is treated as pet info.
	/// </summary>
	public void SetDeckData(int deckNum, ResponseData r)
	{
		JSONNode node = r.node;
		int err = r.responseCode;
		if(r.isOK && err == 100) {
			CharacterData myData = Singleton<WorldData>.Instance.m_playerData.m_charData;
			for(int i = 1; i <= 4; i++)
			{
				string key = Util.CombineString("pos", i.ToString(), "_info");
				string temp = (string)node[key];
				
				if(temp != null)
				{
					if(temp.Equals("char"))		//자기 자신
					{
						SetDeckEmpty(deckNum, i);
						myData.SetCurCharData(deckNum, node, (byte)i);
					}
					else if(!temp.Equals("0"))	//펫이 있음
						SetDeckData(deckNum, i, (string)node[key]["pet_index"]);
					else						//아무 것도 없음
						SetDeckEmpty(deckNum, i);
				}
			}
		}
	}

	public Dictionary<int, DeckInfo> GetCurDeck()
	{
		if(m_deckList.ContainsKey(m_curDeckNum))
		{
			return m_deckList[m_curDeckNum];
		}
		return null;
	}

	public DeckInfo GetCurDeckInfo(int posNum)
	{
		return GetDeckInfo(m_curDeckNum, posNum);
	}

	public DeckInfo GetDeckInfo(int deckNum, int posNum)
	{
		if(m_deckList.ContainsKey(deckNum) && m_deckList[deckNum].ContainsKey(posNum))
		{
			return m_deckList[deckNum][posNum];
		}
		return null;
	}

	public void SetCurDeckEmpty(int posNum)
	{
		SetDeckEmpty(m_curDeckNum, posNum);
	}

	public void SetDeckEmpty(int deckNum, int posNum)
	{
		// Throws if the deck or position was not created by Init.
		DeckInfo deckInfo = m_deckList[deckNum][posNum];
		deckInfo.RobbyCreatureDataIndex = 0;
	}

	public void SetCurDeckData(int posNum, JSONNode node)
	{
		DeckInfo deckInfo = GetCurDeckInfo(posNum);
		deckInfo.RobbyCreatureDataIndex = node["pet_index"].AsInt;
	}

	public void SetCurDeckData(int posNum, string dataIndex)
	{
		SetDeckData(m_curDeckNum, posNum, dataIndex);
	}

	/// <summary>
	/// A pet string is parsed as an int and resolved to the owned PetItem. If the player owns no
	/// such pet, the slot keeps its old value.
	/// </summary>
	public void SetDeckData(int deckNum, int posNum, string dataIndex)
	{
		if(dataIndex.Equals("char"))
		{
			SetCurDeckEmpty(posNum);

			CharacterData characterData = Singleton<WorldData>.Instance.m_playerData.m_charData;
			characterData.DECKPOS = System.Convert.ToByte(posNum);
		}
		else
		{
			PetItem petItem = Singleton<WorldData>.Instance.m_playerData.GetPetByDataIndex(System.Convert.ToInt32(dataIndex));
			if(petItem != null)
			{
				DeckInfo deckInfo = GetDeckInfo(deckNum, posNum);
				deckInfo.RobbyCreatureDataIndex = petItem.DBIndex;
			}
		}
	}

	/// <summary>
	/// When either position holds the character, DECKPOS moves to the other position, the pet there
	/// moves into the vacated slot, and the character's new slot is cleared. Otherwise the two slot
	/// values swap. For example, with the character at 2 and pet 9 at 3, switching 2 and 3 leaves
	/// pet 9 at 2 and the character at 3.
	/// </summary>
	public void SwitchDeckPos(int deckNum, int oldPos, int newPos)
	{
		DeckInfo oldDeckInfo = GetDeckInfo(deckNum, oldPos);
		DeckInfo newDeckInfo = GetDeckInfo(deckNum, newPos);

		int charPos = Singleton<WorldData>.Instance.m_playerData.m_charData.DECKPOS;

		if(oldPos.Equals(charPos))
		{
			Singleton<WorldData>.Instance.m_playerData.m_charData.DECKPOS = newPos;
			oldDeckInfo.RobbyCreatureDataIndex = newDeckInfo.RobbyCreatureDataIndex;
			SetDeckEmpty(deckNum, newPos);
		}	
		else if(newPos.Equals(charPos))
		{
			Singleton<WorldData>.Instance.m_playerData.m_charData.DECKPOS = oldPos;
			newDeckInfo.RobbyCreatureDataIndex = oldDeckInfo.RobbyCreatureDataIndex;
			SetDeckEmpty(deckNum, oldPos);
		}
		else
		{
			int temp = newDeckInfo.RobbyCreatureDataIndex;
			newDeckInfo.RobbyCreatureDataIndex = oldDeckInfo.RobbyCreatureDataIndex;
			oldDeckInfo.RobbyCreatureDataIndex = temp;
		}
	}

	/// <summary>
	/// Passing 0 matches any empty slot.
	/// </summary>
	public bool IsInDeck(int petDataIndex)
	{
		foreach(var item1 in m_deckList)
		{
			foreach(var item2 in item1.Value)
			{
				if(item2.Value.RobbyCreatureDataIndex == petDataIndex)
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Reports the first match in dictionary enumeration order; both refs are set to -1 when
	/// nothing matches.
	/// </summary>
	public bool FindDeckPosNum(int petDataIndex, ref int deckNum, ref int posNum)
	{
		foreach(var item1 in m_deckList)
		{
			foreach(var item2 in item1.Value)
			{
				if(item2.Value.RobbyCreatureDataIndex == petDataIndex)
				{
					deckNum = item1.Key;
					posNum = item2.Key;
					return true;
				}
			}
		}
		deckNum = -1;
		posNum = -1;
		return false;
	}

	/// <summary>
	/// Runs the same search as FindDeckPosNum but returns only the deck number, or -1 when nothing
	/// matches.
	/// </summary>
	public int IsInDeckNum(int petDataIndex){
		foreach(var item1 in m_deckList){
			foreach(var item2 in item1.Value){
				if(item2.Value.RobbyCreatureDataIndex == petDataIndex){
					int retNum = item1.Key;
					Debug.Log("deckNum : " + retNum);
					return retNum;
				}
			}
		}
		return -1;
	}
}
