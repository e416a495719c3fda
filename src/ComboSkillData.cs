/*
 * Keeps the player's combo skill entries, each tied to a static combo row, and moves them between
 * unlock states. Init must run before any other call, since it creates the list. Server JSON loads
 * entries as already unlocked, while AddNewUnlock marks fresh unlocks as nowUnlock. SendServer
 * posts the nowUnlock entries and, on success, demotes them to already, marks the rewarded indices
 * as nowUnlock and raises the unlock toast. Only the already and nowUnlock states count as turned
 * on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SimpleJSON;
using GameUtils;

public class ComboSkillData {
	/// <summary>
	/// Holds at most one entry per Index, because AddItem rejects repeats.
	/// </summary>
	public List<ComboSkillItemData> m_comboSkillItemList;

	public ComboSkillData() {
	}

	public void Init() {
		m_comboSkillItemList = new List<ComboSkillItemData>();
	}

	/// <summary>
	/// Each element carries RewardIndex and Strengthen and is added as already unlocked; AddItem
	/// logs and skips a non-positive or repeated index.
	/// </summary>
	public void SetComboSkillData(JSONNode node) {
		for (int i = 0, cnt = node.Count; i < cnt; i++) {
			JSONNode rNode = node[i];
			int dataIndex = rNode["RewardIndex"].AsInt;
			byte strengthen = rNode["Strengthen"].AsByte;
			AddItem(dataIndex, ComboSkillUnlockType.already, strengthen);
		}
	}

	/// <summary>
	/// Returns true whenever the index is neither unlocked nor new. If an entry with that index
	/// already exists in another state, AddItem only logs and adds nothing.
	/// </summary>
	public bool AddNewUnlock(int idx) {
		if(!isUnlock(idx) && !isNewUnlock(idx)) {
			AddItem(idx, ComboSkillUnlockType.nowUnlock);
			return true;
		}
		return false;
	}

	/// <summary>
	/// The index must be positive and not yet present. The static row is looked up once here, and a
	/// null result is retried later by the ComboSkillItemData.data getter.
	/// </summary>
	public void AddItem(int in_index, ComboSkillUnlockType in_type, byte in_Strengthen = 0) {
		if (in_index <= 0) {
			GameDebug.Log("Is invalid ComboSkillData info! (dataIndex : " + in_index + ")");
			return;
		}
		foreach (ComboSkillItemData item in m_comboSkillItemList) {
			if (item.Index == in_index) {
				GameDebug.Log("이미 존재함. : " + in_index);
				return;
			}
		}
		ComboSkillItemData itemData = new ComboSkillItemData();
		itemData.Index = in_index;
		itemData.unlockType = in_type;
		itemData.Strengthen = in_Strengthen;
		SkillComboData xmlData = Singleton<XMLSingleton>.Instance.FindSkillComboData(itemData.Index);
		itemData.data = xmlData;
		m_comboSkillItemList.Add(itemData);
	}

	/// <summary>
	/// Updates only the first matching entry; an unknown index is ignored.
	/// </summary>
	public void SetStrengthen(int in_index, byte in_Strengthen = 0) {
		foreach (ComboSkillItemData item in m_comboSkillItemList) {
			if (item.Index == in_index) {
				item.Strengthen = in_Strengthen;
				return;
			}
		}
	}

	/// <summary>
	/// Unlike SetStrengthen, this keeps scanning and updates every entry with the index. It never
	/// creates an entry when none matches.
	/// </summary>
	public void SetItemUnlockType(int in_index, ComboSkillUnlockType in_type) {
		if (in_index <= 0) {
			GameDebug.Log("Is invalid ComboSkillData info! (dataIndex : " + in_index + ")");
			return;
		}
		foreach (ComboSkillItemData item in m_comboSkillItemList) {
			if (item.Index == in_index) {
				item.unlockType = in_type;
			}
		}
	}


	/// <summary>
	/// Overwrites each entry's cached row with a fresh lookup by Index.
	/// </summary>
	public void SetXMLData() {
		foreach (ComboSkillItemData item in m_comboSkillItemList) {
			SkillComboData xmlData = Singleton<XMLSingleton>.Instance.FindSkillComboData(item.Index);
			item.data = xmlData;
		}
	}

	/// <summary>
	/// Counts the entries in the already or nowUnlock state, so it always equals the length of
	/// GetTurnOnList.
	/// </summary>
	public int GetCount() {
		int cnt = 0;
		foreach (ComboSkillItemData item in m_comboSkillItemList) {
			switch(item.unlockType) {
			case ComboSkillUnlockType.already:
			case ComboSkillUnlockType.nowUnlock:
				cnt++;
				break;
			}
		}
		return cnt;
	}

	public List<ComboSkillItemData> GetTurnOnList() {
		List<ComboSkillItemData> temp = new List<ComboSkillItemData>();
		foreach (ComboSkillItemData item in m_comboSkillItemList) {
			switch(item.unlockType) {
			case ComboSkillUnlockType.already:
			case ComboSkillUnlockType.nowUnlock:
				temp.Add(item);
				break;
			}
		}

		return temp;
	}

	/// <summary>
	/// The first entry with the index decides the result; states other than already and nowUnlock
	/// count as locked.
	/// </summary>
	public bool isUnlock(int idx) {
		foreach (ComboSkillItemData item in m_comboSkillItemList) {
			if (item.Index == idx) {
				switch(item.unlockType) {
				case ComboSkillUnlockType.already:
				case ComboSkillUnlockType.nowUnlock:
					return true;
				default:
					return false;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Only nowUnlock entries: the already ones were unlocked before and are not sent again.
	/// </summary>
	public List<ComboSkillItemData> GetNewTurnOnList() {

		List<ComboSkillItemData> temp = new List<ComboSkillItemData>();

		foreach (ComboSkillItemData item in m_comboSkillItemList) {
			switch(item.unlockType) {
			case ComboSkillUnlockType.nowUnlock:
				temp.Add(item);
				break;
			}
		}

		return temp;
	}

	public bool isNewUnlock(int idx) {
		foreach (ComboSkillItemData item in m_comboSkillItemList) {
			if (item.Index == idx) {
				return item.unlockType.Equals(ComboSkillUnlockType.nowUnlock);
			}
		}
		return false;
	} 

	/// <summary>
	/// Returns null when no entry has the index.
	/// </summary>
	public ComboSkillItemData GetData(int idx) {
		foreach (ComboSkillItemData item in m_comboSkillItemList) {
			if(item.Index == idx) {
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Appends each element's ToString followed by a comma, so two items a and b log
	/// "ComboSkillData:a,b,".
	/// </summary>
	public void PrintValues(IEnumerable myArr)
	{
		string msg = "ComboSkillData:";
		foreach (System.Object obj in myArr)
			msg = msg + obj.ToString()+ ",";
		GameDebug.Log(msg);
	}
	
	/// <summary>
	/// With no new unlocks the toast is still raised, with a null payload. Otherwise the request
	/// coroutine runs on the NetworkConnect singleton, because this class is not a MonoBehaviour
	/// and cannot start coroutines itself.
	/// </summary>
	[Obsolete("반드시 수정되어야 할 코드입니다.")]
	public void SendServer() {
		Debug.Log("CheckNewTurnOnList");
		List<ComboSkillItemData> l = GetNewTurnOnList();
		
		if(l != null && l.Count > 0) {
			Singleton<NetworkConnect>.Instance.StartCoroutine(GetNewTurnOnRewardFromServer(l));
		} else {
			ToastManager.SetData(TOAST_TYPE.COMBO_SKILL_UNLOCK, null);
		}
	}

	[Obsolete("반드시 수정되어야 할 코드입니다.")]
	IEnumerator GetNewTurnOnRewardFromServer(List<ComboSkillItemData> l){
		Debug.Log("GetNewTurnOnRewardFromServer:");
		PrintValues(l);

		WWWForm form = new WWWForm();
		bool isEmpty = true;
		// Each new entry adds its sk_use under the repeated skill_index[] field. An entry without
		// a cached row is looked up by skill ID instead.
		for(int i=0; i<l.Count; i++) {
			if(l[i].data != null) {
				form.AddField("skill_index[]", l[i].data.sk_use);
				isEmpty = false;
			} else {
				SkillComboData newData = Singleton<XMLSingleton>.Instance.FindSkillComboDataBySkillID(l[i].Index);
				form.AddField("skill_index[]", newData.sk_use);
				isEmpty = false;
			}
		}

		if(isEmpty) yield break;

		ResponseData r = new ResponseData();
		yield return Singleton<NetworkConnect>.Instance.StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.QUEST_LINKSKILLREWARD, r, form , false));

		JSONNode node = r.node;
		int err = r.responseCode;
		// Success requires isOK together with response code 100. On failure no state changes, so
		// the next SendServer sends the same entries again.
		if(r.isOK && err == 100) {
			
			List<int> rewardList = new List<int>();
			
			// A body with an index field is a single reward, kept only when division is 0.
			// Otherwise the body is read as an array and zeros are dropped, so [3,0,7] gives
			// rewards 3 and 7.
			if(node["index"] != null) {
				if(node["division"].AsInt == 0) {
					rewardList.Add(node["index"].AsInt);
					GameDebug.Log("1개 보상 성공");
				}
			} else {
				JSONArray arr = node.AsArray;
				for(int i=0; i<arr.Count; i++) {
					if(arr[i].AsInt != 0) {
						rewardList.Add(arr[i].AsInt);
					}
				}
			}

			// Order matters: every pending entry is demoted to already first, so only the indices
			// the server has just rewarded end up as nowUnlock below.
			foreach(ComboSkillItemData item in m_comboSkillItemList) {
				if(item.unlockType.Equals(ComboSkillUnlockType.nowUnlock)) {
					item.unlockType = ComboSkillUnlockType.already;
				}
			}

			foreach(int l2 in rewardList) {
				RetentionManager.retention(RetentionManager.FIND_COMBOSKILL, l2 + string.Empty);
				// This only changes existing entries; a rewarded index that is not in the list is
				// still reported and toasted but is not added.
				SetItemUnlockType(l2, ComboSkillUnlockType.nowUnlock);
			}
			
			ToastManager.SetData(TOAST_TYPE.COMBO_SKILL_UNLOCK, rewardList.ToArray());
		}
		yield break;
	}
}
