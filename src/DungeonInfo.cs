/*
 * Shows a debug info panel during a dungeon when FpsView.INFOVIEW is set. When the flag is off, it
 * deactivates its own GameObject, so neither FixedUpdate nor the pet coroutine runs. Start finds
 * three child labels, fills the map name once and saves the Character label's designed text as a
 * base. FixedUpdate rebuilds the Character label every physics step from that base, the
 * enhancement levels of the equipped weapon, armor and gem, and the player's current target. A
 * delayed coroutine writes one line per pet with its grade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DungeonInfo : MonoBehaviour {
	private UILabel Mapname;
	private UILabel Character;
	private UILabel Pet;
	private string CharacterBaseText;
	void Start()
	{
		if (FpsView.INFOVIEW )
		{
			Mapname = this.transform.FindChild("MapName").GetComponent<UILabel>();
			Mapname.text = DungeonGlobal.D_GLOBAL.Mapname;

			Character = this.transform.FindChild("Character").GetComponent<UILabel>();
			// Saved once so that each FixedUpdate starts from it rather than appending onto the
			// previous step's text.
			CharacterBaseText = Character.text;
			Pet = this.transform.FindChild("Pet").GetComponent<UILabel>();
			Pet.text = string.Empty;
			StartCoroutine(PetNameSetting());
		}
		else
		{
			this.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Runs every physics step, restores Character.text to its initial text and then appends the
	/// current details to it.
	/// </summary>
	void FixedUpdate()
	{
		// Without a player controller the label keeps whatever it showed last.
		if(DungeonGlobal.P_CTR == null)
			return;

		Character.text = CharacterBaseText;
		CharJobData cjd = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();
		int Strengthen = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(cjd.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON)).Strengthen;
		// A level of 0 adds nothing, so unenhanced slots stay off the label.
		if (Strengthen != 0)
		{
			Character.text = Character.text + ",\n StrengrhenWeapon : " + Strengthen;
		}
		Strengthen = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(cjd.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR)).Strengthen;
		if (Strengthen != 0)
		{
			Character.text = Character.text + ", StrengthenArmor :" + Strengthen;
		}
		Strengthen = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(cjd.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM)).Strengthen;
		if (Strengthen != 0)
		{
			Character.text = Character.text + ", StrengthenGem :" + Strengthen;
		}
		if(!DungeonGlobal.P_CTR.isTARGET_null())
		{
			GameObject tarMon = DungeonGlobal.P_CTR.getTARGET();
			Character.text = Character.text + ",\n Target : " + tarMon.name;
		}

	}
	IEnumerator PetNameSetting()
	{
		// Pets is read only once, 0.3 seconds after Start, so pets added later are not listed.
		yield return new WaitForSeconds(0.3f);
		for(int i = 0; i < DungeonGlobal.Pets.Count; i++)
		{
			string Grade = string.Empty;
			// Maps Cre_Value 0 to 6 onto grades C, B, A, S, SS, R and RS. Any other value leaves
			// Grade empty, so a value of 7 prints "Grade : " with nothing after it.
			switch(DungeonGlobal.Pets[i].GetComponent<PETCTR>().PetInfo.Cre_Value)
			{
				case 0 : Grade = PET_GRADE.C.ToString();
						break;
				case 1 : Grade = PET_GRADE.B.ToString();
						break;
				case 2 : Grade = PET_GRADE.A.ToString();
						break;
				case 3 : Grade = PET_GRADE.S.ToString();
						break;
				case 4 : Grade = PET_GRADE.SS.ToString();
						break;
				case 5 : Grade = PET_GRADE.R.ToString();
						break;
				case 6 : Grade = PET_GRADE.RS.ToString();
						break;
			}
			Pet.text += "PetName : " + DungeonGlobal.Pets[i].name + ", Grade : " + Grade + "\n";
		}

	}

}
