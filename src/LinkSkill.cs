/*
 * Drives one skill button in the dungeon UI, and the game object's name ("SK1" or "SK2") decides
 * which job skill it shows. Awake finds the child widgets and reads the current job's table data
 * into the static skill fields. Start then sets the icon, mana cost, cooldown and combo pattern
 * and registers the button with ComboSkillManager, or hides the slot when the job index is 0.
 * isUsePossible and startSkillAct apply the same gate, but only startSkillAct acts: it charges
 * mana, starts cooldowns and rewrites the shared DungeonGlobal fields that track which button is
 * in use. The reserve methods drive the queued-skill display.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LinkSkill : SkillBase, SkillBtnPlay {
	// UI 동시스킬 조합식
	private string FilePath = "";
	/// <summary>
	/// Job index of the current job; 0 makes initTblData skip the skill lookup and
	/// GetCharacterSkill hide the slot.
	/// </summary>
	private int JOB = 0;
	private JobData JD;

	/// <summary>
	/// Picks the startSkillAct branch when the in-use button is pressed again: 0 restarts the
	/// cooldown, 1 runs the final step that switches the player's skill name.
	/// </summary>
	public int LinkerCount = 0;
	/// <summary>
	/// ST_UseMana is checked against current MP and charged on a normal press; ST_UseMana2 is
	/// charged instead on the final combo step.
	/// </summary>
	private int ST_UseMana = 0, ST_UseMana2 = 0, ST_UseHP = 0;
	/// <summary>
	/// Public because another button reads it through DungeonGlobal.Linker when it finishes this
	/// button's cooldown.
	/// </summary>
	public int ST_CoolTime = 0;
	/// <summary>
	/// SK1_Name holds this button's icon sprite name for either slot, and is copied into
	/// DungeonGlobal.L_Skillname.
	/// </summary>
	private string SK1_Name = "", SK2_Name = "";

	/// <summary>
	/// Static, so all instances share them: the SK1 button writes SK, the SK2 button writes SK2,
	/// and getSKData reads them back by name.
	/// </summary>
	public static SkillData SK, SK2, Passive;
	public GameObject Link_EFF;

	private BlinkSprite reserveImage = null;
	private UILabel lbReserveCount = null;
	private MoveSprite skillReserveObj = null;
	private GameObject sp_comboskillAble = null;
	/// <summary>
	/// Combo pattern value from the skill's ST_LinkSkillP, also shown as text in lbSkillComboP.
	/// </summary>
	public int Skill_Patten = 0;
	private UILabel lbSkillComboP = null;

    private void Awake()
    {
		// ReserveImage and MoveSprite are optional and null-checked; lbSkillComboP, lbReserveCount
		// and comboskillAble are looked up without checks, so the prefab must contain them.
		Transform tf = transform.FindChild("ReserveImage");
		if(tf != null)
		{
			reserveImage = tf.GetComponent<BlinkSprite>();
			if(reserveImage != null){ reserveImage.blinkStop(); }
		}
		lbSkillComboP = transform.FindChild("lbSkillComboP").GetComponent<UILabel>();

		lbReserveCount = transform.FindChild("ReserveImage/lbReserveCount").GetComponent<UILabel>();
		lbReserveCount.text = string.Empty;
		sp_comboskillAble = transform.FindChild("comboskillAble").gameObject;
		
		Transform tf2 = transform.FindChild("MoveSprite");
		if(tf2 != null)
		{
			skillReserveObj = tf2.GetComponent<MoveSprite>();
		}

        // Run in Awake so JOB and JD are filled before GetCharacterSkill runs from Start.
        initTblData();
    }

	void Start () {
        GetCharacterSkill();
	}

    public void initTblData()
    {
        CharJobData job = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();
        // An early return leaves JD null, and GetCharacterSkill then returns at once, leaving the
        // button's default sprite and costs.
        if (null == job) { return;}
		JOB = job.JobIndex;
		JD = job.GetXmlData();
        if (null == JD) { return;}

        //패시브
        if (JD.paSkill != 0) { Passive = Singleton<XMLSingleton>.Instance.FindSkillList(JD.paSkill); }



        // Only "SK1" and "SK2" load a skill; any other name leaves the static fields unchanged.
        switch (transform.name)
        {
            case "SK1":
                if (JOB != 0) { SK = Singleton<XMLSingleton>.Instance.FindSkillList(JD.acSkill1); }
                break;
            case "SK2":
                if (JOB != 0) { SK2 = Singleton<XMLSingleton>.Instance.FindSkillList(JD.acSkill2); }
                break;
        }
    }

	public void GetCharacterSkill() 
	{
        if (null == JD) { return; }
        switch(transform.name)
        {
            case "SK1":
                if (JOB != 0)
                {
                    SK = Singleton<XMLSingleton>.Instance.FindSkillList(JD.acSkill1);
                    if (null != SK)
                    {
                        SK1_Name = SK.icon;
                        transform.GetComponent<UISprite>().spriteName = SK1_Name;
                        if(transform.FindChild("Back") && transform.FindChild("Back").GetComponent<UISprite>()){transform.FindChild("Back").GetComponent<UISprite>().spriteName = SK1_Name;}
                        ST_UseMana = SK.useMana; ST_CoolTime = SK.coolTime;
                        if(skillReserveObj != null){ skillReserveObj.setSpriteName(SK1_Name); }
						
						// The pattern number is turned into label text by Util.IntToChar.
						lbSkillComboP.text = Util.IntToChar(SK.ST_LinkSkillP);
						// Registration happens only when skill data was found, so a missing table
						// entry keeps the button out of ComboSkillManager.
						Singleton<ComboSkillManager>.Instance.addSlot(this);
						Skill_Patten = SK.ST_LinkSkillP;
                    }
                }
                else
                {
                    // With no job, the parent's collider and this object are both disabled, so the
                    // slot can't be tapped.
                    transform.parent.collider.enabled = false;
                    gameObject.SetActive(false);
                }
                break;

            case "SK2":
                if (JOB != 0)
                {
                    SK2 = Singleton<XMLSingleton>.Instance.FindSkillList(JD.acSkill2);
                    if (null != SK2)
                    {
                        // SK2's icon also goes into SK1_Name, because startSkillAct and
                        // L_Skillname use that one field for either slot.
                        SK1_Name = SK2.icon;
                        transform.GetComponent<UISprite>().spriteName = SK1_Name;
                        if(transform.FindChild("Back") && transform.FindChild("Back").GetComponent<UISprite>()){transform.FindChild("Back").GetComponent<UISprite>().spriteName = SK1_Name;}
                        ST_UseMana = SK2.useMana; ST_CoolTime = SK2.coolTime;
                        if(skillReserveObj != null){ skillReserveObj.setSpriteName(SK1_Name); }
						
						lbSkillComboP.text = Util.IntToChar(SK2.ST_LinkSkillP);
						Singleton<ComboSkillManager>.Instance.addSlot(this);
						Skill_Patten = SK2.ST_LinkSkillP;
                    }
                }
                else
                {
                    transform.parent.collider.enabled = false;
                    gameObject.SetActive(false);
                }
                break;
        }
	}

	public SkillData getSKData()
	{
		SkillData returnData = null;
		
		// Matches the same names as transform.name; any other name returns null.
		switch(name)
		{
		case "SK1":
				returnData = SK;
				break;
		case "SK2":
				returnData = SK2;
				break;
		}
		
		return returnData;
	}


	public void endReserve()
	{
		if(reserveImage != null){ reserveImage.blinkStop(); }
		lbReserveCount.text = string.Empty;
	}

	public void startReserve(Vector3 in_targetPos ,DF_callBack in_func)
	{
		// The MoveSprite travels toward in_targetPos over 0.7 and gets in_func as its callback.
		if(skillReserveObj != null){ skillReserveObj.moveStart(in_targetPos , 0.7f, in_func); }
		if(reserveImage != null){ reserveImage.blinkStart(); }
	}

	public bool isReservePossible()
	{
		if(DungeonGlobal.P_CTR == null){ return false; }

		// Reserving needs a player controller, enough mana and a living player.
		if(!isManaOK() || DungeonGlobal.P_CTR.DEAD){ return false; }

		return true;
	}

    private bool isManaOK()
    {
        if (DungeonGlobal.P_CTR == null) { return false; }

        // The check is strict, so MP must stay above zero after paying: NOW_MP 30 with cost 30
        // gives 0 and fails, while 31 passes.
        bool isCheck = ((DungeonGlobal.P_CTR.NOW_MP - ST_UseMana) > 0) ? true : false;

        return isCheck;
    }

    public bool isStatePossible()
    {
        if (DungeonGlobal.P_CTR == null) { return false; }

        // Fails while the player's isReserveCancel reports true, even with enough mana.
        bool stateCheck = DungeonGlobal.P_CTR.isReserveCancel();
        bool manaCheck = isManaOK();

        bool isCheck = (!stateCheck && manaCheck) ? true : false;

        return isCheck;
    }

    //! @Skill 사용 가능 여부 처리
    public bool isUsePossible()
	{
        // Applies the same checks as startSkillAct but changes nothing, so callers can test a
        // press first.
        if(DungeonGlobal.P_CTR == null || DungeonGlobal.Player == null) { return false; }
        if(CoolTimeManager.is_G_CoolTime(Define.G_COOL_TIME_TYPE.MY_TEAM)) { return false; }

        string myname = name;
		bool isCheck = false;

        if (DungeonGlobal.P_CTR.SKILLABLE && (DungeonGlobal.P_CTR.NOW_MP - ST_UseMana) > 0)
        {
			UISprite spr = transform.GetComponent<UISprite>();

			// A fillAmount of 1 means the cooldown sprite is full; BTN_ACTIVE stays true for 3
			// seconds after any accepted press.
			if(spr.fillAmount == 1 && DungeonGlobal.BTN_ACTIVE == false)
			{
				CreatureBase target = DungeonGlobal.P_CTR.getTARGET_CRT();
				float crtDist = 0;
				if(target != null){ crtDist = InGameFunc.get_crtDist(DungeonGlobal.P_CTR, target); }
				switch (transform.name)
				{
				case "SK1":
					// The first effect's targeting decides: self, party or low-HP skills pass
					// without a target; otherwise the player must be attacking or have a target
					// within skillDist. crtDist stays 0 without a target, but the isTARGET_null
					// check guards that branch.
					TARGETING target1 = (TARGETING)SK.SkillEffDic[SkillData.SK_EFF_NUM.SK1].Target;
					if(target1 == TARGETING.MINE || target1 == TARGETING.PARTY || target1 == TARGETING.HPLESS)
					{
						isCheck = true;
					}
					else if(DungeonGlobal.P_CTR.STATE == Player_STATE.Attack)
					{
						isCheck = true;
					}
					else if(!DungeonGlobal.P_CTR.isTARGET_null() && crtDist <= SK.skillDist)
					{
						isCheck = true;
					}
					break;
				case "SK2":
					TARGETING target2 = (TARGETING)SK2.SkillEffDic[SkillData.SK_EFF_NUM.SK1].Target;
					if(target2 == TARGETING.MINE || target2 == TARGETING.PARTY || target2 == TARGETING.HPLESS)
					{
						isCheck = true;
					}
					else if(DungeonGlobal.P_CTR.STATE == Player_STATE.Attack)
					{
						isCheck = true;
					}
					else if(!DungeonGlobal.P_CTR.isTARGET_null() && crtDist <= SK2.skillDist)
					{
						isCheck = true;
					}
					break;
				}
			}
        }

        // Still refused while the player controller's SKILL flag is set.
        bool isReturn = (!DungeonGlobal.P_CTR.SKILL && isCheck) ? true : false;

        return isReturn;
    }
    //! Skill 아이콘 이름
    public string getIconName()
    {
        // Icon name and atlas are read from the sprite on this object by InGameFunc.
        string spriteName = InGameFunc.getObjSpriteName(gameObject);

        return spriteName;
    }
    //! Skill 아이콘 Atlas
    public UIAtlas getIconAtlas()
	{
        UIAtlas atlas = InGameFunc.getObjSpriteAtlas(gameObject);

		return atlas;
	}
    //! 주인
    public CreatureBase getCRT()
    {
        return DungeonGlobal.P_CTR;
    }

    private void SkillUse()
	{
		// Queues this button with the reservation manager only when the dungeon global and its
		// manager exist.
		if(DungeonGlobal.D_GLOBAL != null && DungeonGlobal.D_GLOBAL.skillReservatinManager != null)
		{
			DungeonGlobal.D_GLOBAL.skillReservatinManager.addBtnPlay(this);
		}
    }

    public void startSkillAct()
    {
        if (DungeonGlobal.P_CTR == null || DungeonGlobal.Player == null) { return; }
        if (CoolTimeManager.is_G_CoolTime(Define.G_COOL_TIME_TYPE.MY_TEAM)) { return; }

        string myname = name;

        if (DungeonGlobal.P_CTR.SKILLABLE && (DungeonGlobal.P_CTR.NOW_MP - ST_UseMana) > 0)
        {
            UISprite spr = transform.GetComponent<UISprite>();
            CoolTime cool = transform.GetComponent<CoolTime>();

            if (spr.fillAmount == 1 && DungeonGlobal.BTN_ACTIVE == false)
            {
                bool isActive = false;
                CreatureBase target = DungeonGlobal.P_CTR.getTARGET_CRT();
                float crtDist = 0;
                if (target != null) { crtDist = InGameFunc.get_crtDist(DungeonGlobal.P_CTR, target); }
                switch (transform.name)
                {
                    case "SK1":
                        TARGETING target1 = (TARGETING)SK.SkillEffDic[SkillData.SK_EFF_NUM.SK1].Target;
                        if (target1 == TARGETING.MINE || target1 == TARGETING.PARTY || target1 == TARGETING.HPLESS) { isActive = true; }
                        else if (DungeonGlobal.P_CTR.STATE == Player_STATE.Attack) { isActive = true; }
                        else if (!DungeonGlobal.P_CTR.isTARGET_null() && crtDist <= SK.skillDist) { isActive = true; }
                        break;
                    case "SK2":
                        TARGETING target2 = (TARGETING)SK2.SkillEffDic[SkillData.SK_EFF_NUM.SK1].Target;
                        if (target2 == TARGETING.MINE || target2 == TARGETING.PARTY || target2 == TARGETING.HPLESS) { isActive = true; }
                        else if (DungeonGlobal.P_CTR.STATE == Player_STATE.Attack) { isActive = true; }
                        else if (!DungeonGlobal.P_CTR.isTARGET_null() && crtDist <= SK2.skillDist) { isActive = true; }
                        break;
                }

                if (!DungeonGlobal.P_CTR.SKILL && isActive)
                {
                    // Locks all skill buttons for 3 seconds through BTN_ActiveDelay.
                    DungeonGlobal.BTN_ACTIVE = true;
                    StartCoroutine(BTN_ActiveDelay());


                    // Three cases: a button other than the one in use, the same button with
                    // LinkerCount 0, or the same button with LinkerCount 1.
                    if (spr != DungeonGlobal.UsingSkill)//초기 셋팅
                    {
                        LinkerCount = 0;
                        // Before taking over, the previous button's icon is restored and its
                        // cooldown started with its own ST_CoolTime, but only when its LinkerCount
                        // is nonzero.
                        if (null != DungeonGlobal.UsingSkill && null != DungeonGlobal.Linker && DungeonGlobal.Linker.LinkerCount != 0)//마지막 스킬 쿨다운 시작
                        {
                            DungeonGlobal.Linker.LinkerCount = 0;
                            DungeonGlobal.UsingSkill.spriteName = DungeonGlobal.L_Skillname;
                            DungeonGlobal.Cool.startCoolTime();
                            DungeonGlobal.Cool.C_Target = true;
                            DungeonGlobal.Cool.Delay = DungeonGlobal.Linker.ST_CoolTime;
                        }
                        // The shared fields now point at this button's sprite, CoolTime, LinkSkill
                        // and icon name, so the next press of another button can finish this one.
                        DungeonGlobal.UsingSkill = spr;
                        DungeonGlobal.Cool = cool;
                        DungeonGlobal.Linker = transform.GetComponent<LinkSkill>();
                        DungeonGlobal.L_Skillname = SK1_Name;

                        DungeonGlobal.Cool.startCoolTime();
                        DungeonGlobal.Cool.Delay = ST_CoolTime;
                        cool.C_Target = true;
                        // The player controller gets this object's name as the skill to run, and
                        // MANA_ZeroCheck is given the cost.
                        DungeonGlobal.P_CTR.SkillName = myname;
                        DungeonGlobal.P_CTR.MANA_ZeroCheck(ST_UseMana);
                    }
                    else if (spr == DungeonGlobal.UsingSkill && LinkerCount == 0)//결합스킬 시작
                    {
                        DungeonGlobal.Cool.startCoolTime();
                        DungeonGlobal.Cool.Delay = ST_CoolTime;
                        cool.C_Target = true;
                        DungeonGlobal.P_CTR.SkillName = myname;
                        DungeonGlobal.P_CTR.MANA_ZeroCheck(ST_UseMana);
                    }
                    else if (spr == DungeonGlobal.UsingSkill && LinkerCount == 1)//결합스킬 마지막
                    {
                        LinkerCount = 0;
                        SkIcon_Change(spr, SK1_Name);
                        DungeonGlobal.Cool.startCoolTime();
                        DungeonGlobal.Cool.Delay = ST_CoolTime;
                        cool.C_Target = true;
                        // SK1 becomes "SK2" and SK3 becomes "SK4"; any other name, including SK2,
                        // leaves SkillName as it was. This step charges ST_UseMana2.
                        switch (myname)
                        {
                            case "SK1":
                                DungeonGlobal.P_CTR.SkillName = "SK2";
                                break;
                            case "SK3":
                                DungeonGlobal.P_CTR.SkillName = "SK4";
                                break;
                        }
                        DungeonGlobal.P_CTR.MANA_ZeroCheck(ST_UseMana2);
                        SkIcon_Change(spr, SK1_Name);
                    }

                }
            }
        }
    }
	private IEnumerator BTN_ActiveDelay()
	{
		yield return new WaitForSeconds(3);
		DungeonGlobal.BTN_ACTIVE = false;
	}

	private void SkIcon_Change(UISprite u, string s)
	{
		u.spriteName = s;
		// Needs a "Back" child, unlike the null-checked lookup in GetCharacterSkill.
		u.transform.FindChild("Back").GetComponent<UISprite>().spriteName = s;
	}

	public void enableComboskillable(bool b)
	{
		sp_comboskillAble.SetActive(b);
	}

	public void UpdateReserveState(int idx)
	{
		// idx is zero-based, so idx 0 shows "1".
		lbReserveCount.text = (idx + 1) + string.Empty;
	}
}
