/*
 * Shows one creature's PvP status panel: portrait, health slider, level, rank, and two skill slots
 * with cool-time fills. Awake finds the child widgets by fixed paths, and SetHud and setSkillIcon
 * fill them in. setCoolTime empties a skill sprite and starts a coroutine chain that refills it in
 * 0.1 s steps while showing the remaining seconds. The per-slot flags m_bIsSkill1_CoolTime and
 * m_bIsSkill2_CoolTime are set while a refill runs. useSkill1/useSkill2 read these flags, and so
 * do the G_CoolTimeCol components registered in setSkillCrt.
 */
using UnityEngine;

public class PVPHUD : MonoBehaviour
{
    private delegate void DF_findLabel(GameObject in_obj, ref UILabel out_label);
    private delegate void DF_sprite(UISprite in_sprite, string in_name, int LinkSkillP);
    private delegate void DF_init_CoolCheckFunc(UISprite in_sprt, DF_isStartCoolTime in_func);
    /// <summary>
    /// Step interval in seconds. Each step adds Update_coolTime / total time to the sprite's
    /// fillAmount.
    /// </summary>
    private const float Update_coolTime = 0.1f;
    private UISprite Icon;
    private UISprite deadPicture;
    private UISprite skill1;
    private UISprite skill2;
    private UISlider hpBar;
    private UILabel Level;
    private UISprite Rank;
    private GameObject SkillObj1;
    private GameObject SkillObj2;
    private CreatureCol skillCrt;
    private int maxHP = 1;
    private int currentHP = 1;
    private int maxMP = 1;
    private int currentMP = 1;
    private UILabel label_coolTime1;
    private UILabel label_coolTime2;
    private bool m_bIsSkill1_CoolTime;
    private bool m_bIsSkill2_CoolTime;
    private Color coolTimeColor = new Color(0.3f, 0.3f, 0.3f);

    /// <summary>
    /// Static, so every HUD instance shares this delegate; it is assigned once, by the first Awake
    /// that finds it null.
    /// </summary>
    private static DF_findLabel s_findLabel;

    private void Awake()
    {
        this.Icon = base.transform.Find("Icon").GetComponent<UISprite>();
        this.deadPicture = base.transform.Find("Dead").GetComponent<UISprite>();
        this.skill1 = base.transform.Find("Skill/SK1").GetComponent<UISprite>();
        this.skill2 = base.transform.Find("Skill2/SK2").GetComponent<UISprite>();
        this.hpBar = base.transform.Find("HPBAR").GetComponent<UISlider>();
        this.Level = base.transform.Find("Icon/Label").GetComponent<UILabel>();
        this.Rank = base.transform.Find("Icon/RankObj/Rank").GetComponent<UISprite>();
        this.SkillObj1 = base.transform.Find("Skill").gameObject;
        this.SkillObj2 = base.transform.Find("Skill2").gameObject;
        if (null == s_findLabel)
            s_findLabel = FindCoolTimeLabel;

        DF_findLabel findLabel = s_findLabel;
        // The label fields are passed by ref. If a sprite has no CoolTimeText child, its field
        // stays null and updateCoolTimeText then skips that slot.
        findLabel(this.skill1.gameObject, ref this.label_coolTime1);
        findLabel(this.skill2.gameObject, ref this.label_coolTime2);
    }

    /// <summary>
    /// Turns the skill slots' box colliders on or off; passing false turns them off.
    /// </summary>
    public void setIsTest(bool in_isTest)
    {
        if (null != this.SkillObj1)
        {
            this.SkillObj1.GetComponent<BoxCollider>().enabled = in_isTest;
        }
        if (null != this.SkillObj2)
        {
            this.SkillObj2.GetComponent<BoxCollider>().enabled = in_isTest;
        }
    }

    /// <summary>
    /// The call is skipped when hp equals the stored value. The fill uses the maxhp argument, not
    /// the maxHP field: for example, 250 of 1000 gives 0.25.
    /// </summary>
    public void UpdateHP(int hp = 0, int maxhp = 1)
    {
        if (this.currentHP == hp)
            return;

        this.currentHP = hp;
        this.hpBar.value = (float)this.currentHP / (float)maxhp;
    }

    public void UpdateMP(int mp = 0, int maxmp = 1)
    {
        if (this.currentMP == mp)
            return;

        this.currentMP = mp;
        this.maxMP = maxmp;
        // The HUD has no mana bar, so mana is only stored and the health slider is left alone.
    }

    public void SetHud(string iconName, int hp, int level, int rank, int capa)
    {
        this.Icon.spriteName = iconName;
        // Because maxHP is set to hp first, the bar normally fills to 1. It stays untouched only
        // if currentHP already equals hp, as with hp 1 on a fresh HUD.
        this.maxHP = hp;
        this.UpdateHP(hp, this.maxHP);
        this.Level.text = "LV " + level;
        this.Rank.spriteName = UIManager.CreatureRank(rank);
        // Resizes the rank sprite to the native size of the sprite chosen by
        // UIManager.CreatureRank.
        this.Rank.MakePixelPerfect();
        gameObject.SetActive(true);
    }

    public void setSkillIcon(string sk1Name, string sk2Name, int Skill1P, int Skill2P)
    {
        // Sets the slot icon and gives its BackGround child the same sprite tinted grey (0.3, 0.3,
        // 0.3). It also writes Util.IntToChar(LinkSkillP) into the lbSkillP label when that child
        // exists.
        DF_sprite func = (UISprite in_sprite, string in_name, int LinkSkillP) =>
        {
            if (null != in_sprite)
            {
                in_sprite.spriteName = in_name;

                Transform tsf = in_sprite.transform.FindChild("BackGround");
                if (null != tsf)
                {
                    UISprite spt = tsf.GetComponent<UISprite>();

                    if (null != spt)
                    {
                        spt.spriteName = in_name;
                        spt.color = this.coolTimeColor;
                    }
                }

                tsf = in_sprite.transform.FindChild("lbSkillP");

                if (null != tsf)
                {
                    UILabel lb = tsf.GetComponent<UILabel>();

                    lb.text = Util.IntToChar(LinkSkillP);
                }
            }
        };

        // Only the empty string hides a slot. A null name is not equal to string.Empty, so it goes
        // through func as a sprite name.
        if (sk1Name != string.Empty)
        {
            func(this.skill1, sk1Name, Skill1P);
        }
        else if (null != this.SkillObj1)
        {
            this.SkillObj1.SetActive(false);
        }

        if (sk2Name != string.Empty)
        {
            func(this.skill2, sk2Name, Skill2P);
        }
        else if (null != this.SkillObj2)
        {
            this.SkillObj2.SetActive(false);
        }
    }

    private bool isSK1_CoolStart()
    {
        return this.m_bIsSkill1_CoolTime;
    }

    private bool isSK2_CoolStart()
    {
        return this.m_bIsSkill2_CoolTime;
    }

    public bool isSK_CoolTime(int in_skID)
    {
        // Any id other than 1 is treated as skill 2.
        return 1 == in_skID ? this.isSK1_CoolStart() : this.isSK2_CoolStart();
    }

    public void setCoolTime(int targetIdx, float time)
    {
        // Worked example: a 5 s cool time gives 0.1 / 5 = 0.02 per step, so about 50 steps of 0.1
        // s are needed to go from 0 to 1.
        float num_2 = PVPHUD.Update_coolTime / time;
        UISprite uISprite_ = this.skill1;
        if (targetIdx == 2)
        {
            uISprite_ = this.skill2;
        }
        if (uISprite_ == null)
        {
            return;
        }
        // A hidden slot returns here before its flag is set, so no cool time is recorded for it.
        if (!uISprite_.gameObject.activeInHierarchy)
        {
            return;
        }
        // A fill below 1 means a refill is still running; the request is logged and ignored, so
        // the running cool time is not restarted.
        if (uISprite_.fillAmount < 1f)
        {
            GameUtils.GameDebug.Log("setCoolTime warrning : 지금 쿨타임 도는 중");
            return;
        }

        if (targetIdx == 1)
        {
            this.m_bIsSkill1_CoolTime = true;
        }
        else
        {
            this.m_bIsSkill2_CoolTime = true;
        }

        uISprite_.fillAmount = 0f;
        base.StartCoroutine(this.startCoolTime(uISprite_, num_2, time, targetIdx));
    }

    /// <summary>
    /// Each run adds one step of fill, shows the truncated remaining seconds, waits 0.1 s, and then
    /// starts a fresh coroutine for the next step. The chain ends when the next step would pass 1:
    /// the label is cleared, the flag is reset, and the fill is set to exactly 1. Example (5 s):
    /// the first step gives fill 0.02, lastTime 0.1, and (int)4.9 shows 4.
    /// </summary>
    private System.Collections.IEnumerator startCoolTime(UISprite target, float timePer, float in_totalTime, int in_targetID)
    {
        if (target.fillAmount + timePer > 1f)
        {
            this.updateCoolTimeText(in_targetID, 0);

            if (in_targetID == 1)
            {
                this.m_bIsSkill1_CoolTime = false;
            }
            else
            {
                this.m_bIsSkill2_CoolTime = false;
            }
            target.fillAmount = 1f;
            base.StopCoroutine("startCoolTime");
            yield break;
        }
        target.fillAmount += timePer;
        float lastTime = in_totalTime * target.fillAmount;
        int remainTime = (int)(in_totalTime - lastTime);
        
        this.updateCoolTimeText(in_targetID, remainTime);
        yield return new WaitForSeconds(PVPHUD.Update_coolTime);
        base.StartCoroutine(this.startCoolTime(target, timePer, in_totalTime, in_targetID));
        yield break;
    }

    private void updateCoolTimeText(int in_targetID, int in_time)
    {
        // Ids other than 1 or 2 leave obj null, so nothing is written.
        UILabel obj = null;
        switch (in_targetID)
        {
            case 1:
                obj = this.label_coolTime1;
                break;
            case 2:
                obj = this.label_coolTime2;
                break;
        }

        if (null == obj)
            return;

        string txt = string.Empty;
        // Zero or negative time shows an empty label instead of "0". The text is only assigned
        // when it changes.
        if (in_time > 0)
        {
            txt = in_time.ToString();
        }
        if (obj.text != txt)
        {
            obj.text = txt;
        }
    }

    public void isDie(bool b)
    {
        this.deadPicture.gameObject.SetActive(b);
    }

    public void setSkillCrt(CreatureCol in_crt)
    {
        this.skillCrt = in_crt;

        // The creature is stored even when the global or its coolTimeManager is missing; in that
        // case only the group registration is skipped.
        if (null == ColGlobal.Col_Global)
            return;

        if (null == ColGlobal.Col_Global.coolTimeManager)
            return;

        // For each skill sprite that carries a G_CoolTimeCol, this hands over the method that
        // reads the slot's flag. It then registers the sprite with the cool-time manager under the
        // creature's group cool-time type, so both slots join the same group.
        DF_init_CoolCheckFunc initFunc = (UISprite in_sprt, DF_isStartCoolTime in_func) =>
        {
            if ((null != in_sprt) && (null != in_func))
            {
                G_CoolTimeCol gtc = in_sprt.GetComponent<G_CoolTimeCol>();

                if (null != gtc)
                {
                    gtc.initFunc(in_func);

                    Define.G_COOL_TIME_TYPE GroupType = in_crt.get_G_CoolType();

                    ColGlobal.Col_Global.coolTimeManager.add_G_CoolTime(GroupType, gtc);
                }
            }
        };

        initFunc(this.skill1, this.isSK1_CoolStart);
        initFunc(this.skill2, this.isSK2_CoolStart);
    }

    public void useSkill1()
    {
        // The skill fires only if a creature is set, that creature is not in a group cool time,
        // and this slot's own refill is not running.
        if (null != this.skillCrt && this.skillCrt.is_G_CoolTime() == false && false == this.isSK1_CoolStart())
            this.skillCrt.useSkill(1);
    }

    public void useSkill2()
    {
        if (null != this.skillCrt && this.skillCrt.is_G_CoolTime() == false && false == this.isSK2_CoolStart())
            this.skillCrt.useSkill(2);
    }

    private static void FindCoolTimeLabel(GameObject in_obj, ref UILabel out_label)
    {
        if (null != in_obj)
        {
            Transform tsf = in_obj.transform.FindChild("CoolTimeText");

            if (null != tsf)
            {
                // out_label is left unchanged when the CoolTimeText child is missing. A label that
                // is found starts with empty text.
                out_label = tsf.GetComponent<UILabel>();
                out_label.text = string.Empty;
            }
        }
    }
}
