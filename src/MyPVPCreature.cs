/*
 * Fills a PVP creature card from the pet table entry for ColGlobal.C1DATAINDEX, setting the child
 * sprites and labels named Icon, Rank, Capa, Level, Skill1 and Skill2 by lookup.
 */
using UnityEngine;

public class MyPVPCreature : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Setting();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void Setting()
	{
		PetData petdata = Singleton<XMLSingleton>.Instance.FindPetList(ColGlobal.C1DATAINDEX.TableIndex);
		//부모객체의 UISprite 재참조 방식...
		transform.FindChild("Icon").GetComponent<UISprite>().spriteName = petdata.Cre_Icon;
		// Cre_Value 0 to 5 maps to Rank1 to Rank6, so 3 gives Rank4; any other value, including
		// negatives, gives Rank7.
		transform.FindChild("Rank").GetComponent<UISprite>().spriteName = 
		(petdata.Cre_Value == 0) ? "Rank1" : // 초..
		(petdata.Cre_Value == 1) ? "Rank2" : // 중..
		(petdata.Cre_Value == 2) ? "Rank3" : // 상..
		(petdata.Cre_Value == 3) ? "Rank4" : // 영..
		(petdata.Cre_Value == 4) ? "Rank5" : // 전..
		(petdata.Cre_Value == 5) ? "Rank6" : // 신..
		"Rank7"; // 레전..

		// Cre_Capa 1 to 4 selects the first four icons; any other value, including 0, falls
		// through to IC_Weaken.
		transform.FindChild("Capa").GetComponent<UISprite>().spriteName = 
		//딜러형
		(petdata.Cre_Capa == 1) ? "IC_OFF" : 
		//탱킹형
		(petdata.Cre_Capa == 2) ? "IC_DEF" : 
		//방해형
		(petdata.Cre_Capa == 3) ? "IC_Tighten" : 
		//회복형
		(petdata.Cre_Capa == 4) ? "IC_REC" : 
		//버프형
		"IC_Weaken";

		transform.FindChild("Level").GetComponent<UILabel>().text = "Lv. "+ColGlobal.C1DATAINDEX.Level;
		// A skill id of 0 means no skill, so the slot is hidden with alpha 0 while its object
		// stays active; otherwise the icon comes from the skill table.
		if(petdata.Cre_Skill != 0)
		{
			transform.FindChild("Skill1").GetComponent<UISprite>().alpha = 1;
			transform.FindChild("Skill1").GetComponent<UISprite>().spriteName = Singleton<XMLSingleton>.Instance.FindSkillList(petdata.Cre_Skill).icon;
		}
		else
		{
			transform.FindChild("Skill1").GetComponent<UISprite>().alpha = 0;
		}
		if(petdata.Cre_Skill2 != 0)
		{
			transform.FindChild("Skill2").GetComponent<UISprite>().alpha = 1;
			transform.FindChild("Skill2").GetComponent<UISprite>().spriteName = Singleton<XMLSingleton>.Instance.FindSkillList(petdata.Cre_Skill2).icon;
		}
		else
		{
			transform.FindChild("Skill2").GetComponent<UISprite>().alpha = 0;
		}
	}
}
