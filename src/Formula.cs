/*
 * Turns table data into item tooltips, creature stats and prices. An item option grows by 10% of
 * its base value for each strengthen step. SetGameItemOption turns the options into tooltip text,
 * and getValue adds them into an EquipAbility. SetAbilitySetting fills a CreatureData from the pet
 * or job table, then scales HP and attack by level, strengthen and grade. It then adds weapon,
 * armor and gem bonuses through AddAbilityFromEquipItem and getValue. The other static helpers
 * compute gold and rune costs and build NGUI-colored stat strings, and Round handles decimal
 * rounding for all of them.
 */
using SmartLocalization;
using System;
using UnityEngine;
using static WORLD_DEFINE;

/// <summary>
/// Has only static members, and the constructor is empty, so an instance serves no purpose.
/// </summary>
public class Formula
{
    /// <summary>
    /// The cost of a skill upgrade as returned by Pay_SkillUp: an amount of gold and a count of
    /// runes.
    /// </summary>
    public struct PayInfo
    {
        public int Cnt_PayGold;
        public int Cnt_PayRune;
    }

    public Formula()
    {
    }

    /// <summary>
    /// Builds tooltip lines for up to three item option slots. A slot whose option index is 0 gets
    /// value 0 and an empty label. A non-zero index that the switch does not handle leaves that
    /// slot's fields as the new GameItemOption had them. With the default strengthen of 0, the
    /// table value is shown unchanged.
    /// </summary>
    public static GameItemOption SetGameItemOption(ItemData data, byte strengthen = 0)
    {
        // A scratch value that each handled case assigns before use, so nothing carries over from
        // one slot to the next.
        float num = 0f;
        GameItemOption gameItemOption = new GameItemOption();
        if (data.option1 != 0)
        {
            switch (data.option1)
            {
                // Every case computes value + value × 0.1 × strengthen, which adds 10% of the base
                // per step. HP, MP and attack are floored to whole numbers: option 50 at
                // strengthen 3 gives 50 + 15 = 65.
                case OPTION_INDEX.HP:
                {
                    num = Mathf.Floor(data.option1Value + data.option1Value * 0.1f * strengthen);
                    gameItemOption.ValueOption_1 = num;
                    // The label text comes from the localization table by key. The number is
                    // wrapped in NGUI color markup, where [FFBB00] starts the color and [-] ends
                    // it.
                    gameItemOption.ItemOption_1 = string.Format("{0} : [FFBB00]{1}[-]", SmartLocalization.LanguageManager.Instance.GetTextValue("code.296"), num);
                    break;
                }
                case OPTION_INDEX.MP:
                {
                    num = Mathf.Floor(data.option1Value + data.option1Value * 0.1f * strengthen);
                    gameItemOption.ValueOption_1 = num;
                    gameItemOption.ItemOption_1 = string.Format("{0} : [FFBB00]{1}[-]", SmartLocalization.LanguageManager.Instance.GetTextValue("code.297"), num);
                    break;
                }
                case OPTION_INDEX.DEFENCE:
                {
                    // Defense, critical, evasion and hit keep their fractions and are rounded to
                    // two decimals here. getValue rounds the same formula to one decimal, so 2.4
                    // at strengthen 2 shows as 2.88 in the tooltip and becomes 2.9 in the computed
                    // stat.
                    num = data.option1Value + data.option1Value * 0.1f * strengthen;
                    num = Formula.Round(num, 2);
                    gameItemOption.ValueOption_1 = num;
                    gameItemOption.ItemOption_1 = string.Format("{0} : [FFBB00]{1}[-]", SmartLocalization.LanguageManager.Instance.GetTextValue("code.295"), num);
                    break;
                }
                case OPTION_INDEX.VALUE_CRICTICAL:
                {
                    num = data.option1Value + data.option1Value * 0.1f * strengthen;
                    num = Formula.Round(num, 2);
                    gameItemOption.ValueOption_1 = num;
                    gameItemOption.ItemOption_1 = string.Format("{0} : [FFBB00]{1}[-]", SmartLocalization.LanguageManager.Instance.GetTextValue("code.301"), num);
                    break;
                }
                case OPTION_INDEX.VALUE_EVATION:
                {
                    num = data.option1Value + data.option1Value * 0.1f * strengthen;
                    num = Formula.Round(num, 2);
                    gameItemOption.ValueOption_1 = num;
                    gameItemOption.ItemOption_1 = string.Format("{0} : [FFBB00]{1}[-]", SmartLocalization.LanguageManager.Instance.GetTextValue("code.299"), num);
                    break;
                }
                case OPTION_INDEX.VALUE_RATE_HIT:
                {
                    num = data.option1Value + data.option1Value * 0.1f * strengthen;
                    num = Formula.Round(num, 2);
                    gameItemOption.ValueOption_1 = num;
                    gameItemOption.ItemOption_1 = string.Format("{0} : [FFBB00]{1}[-]", SmartLocalization.LanguageManager.Instance.GetTextValue("code.298"), num);
                    break;
                }
                case OPTION_INDEX.VALUE_MINATK:
                {
                    num = Mathf.Floor(data.option1Value + data.option1Value * 0.1f * strengthen);
                    gameItemOption.ValueOption_1 = num;
                    gameItemOption.ItemOption_1 = string.Format("{0} : [FFBB00]{1}[-]", SmartLocalization.LanguageManager.Instance.GetTextValue("code.293"), num);
                    break;
                }
                case OPTION_INDEX.VALUE_MAXATK:
                {
                    num = Mathf.Floor(data.option1Value + data.option1Value * 0.1f * strengthen);
                    gameItemOption.ValueOption_1 = num;
                    gameItemOption.ItemOption_1 = string.Format("{0} : [FFBB00]{1}[-]", SmartLocalization.LanguageManager.Instance.GetTextValue("code.294"), num);
                    break;
                }
            }
        }
        else
        {
            // An unused slot gets a zero value and an empty label, so it shows no text and no
            // bonus.
            gameItemOption.ValueOption_1 = 0f;
            gameItemOption.ItemOption_1 = string.Empty;
        }
        // The second and third slots follow the first slot's rules case by case and write to the
        // _2 and _3 fields.
        if (data.option2 != 0)
        {
            switch (data.option2)
            {
                case OPTION_INDEX.HP:
                {
                    num = Mathf.Floor(data.option2Value + data.option2Value * 0.1f * strengthen);
                    gameItemOption.ValueOption_2 = num;
                    gameItemOption.ItemOption_2 = string.Format("{0} : [FFBB00]{1}[-]", SmartLocalization.LanguageManager.Instance.GetTextValue("code.296"), num);
                    break;
                }
                case OPTION_INDEX.MP:
                {
                    num = Mathf.Floor(data.option2Value + data.option2Value * 0.1f * strengthen);
                    gameItemOption.ValueOption_2 = num;
                    gameItemOption.ItemOption_2 = string.Format("{0} : [FFBB00]{1}[-]", SmartLocalization.LanguageManager.Instance.GetTextValue("code.297"), num);
                    break;
                }
                case OPTION_INDEX.DEFENCE:
                {
                    num = data.option2Value + data.option2Value * 0.1f * strengthen;
                    num = Formula.Round(num, 2);
                    gameItemOption.ValueOption_2 = num;
                    gameItemOption.ItemOption_2 = string.Format("{0} : [FFBB00]{1}[-]", SmartLocalization.LanguageManager.Instance.GetTextValue("code.295"), num);
                    break;
                }
                case OPTION_INDEX.VALUE_CRICTICAL:
                {
                    num = data.option2Value + data.option2Value * 0.1f * strengthen;
                    num = Formula.Round(num, 2);
                    gameItemOption.ValueOption_2 = num;
                    gameItemOption.ItemOption_2 = string.Format("{0} : [FFBB00]{1}[-]", SmartLocalization.LanguageManager.Instance.GetTextValue("code.301"), num);
                    break;
                }
                case OPTION_INDEX.VALUE_EVATION:
                {
                    num = data.option2Value + data.option2Value * 0.1f * strengthen;
                    num = Formula.Round(num, 2);
                    gameItemOption.ValueOption_2 = num;
                    gameItemOption.ItemOption_2 = string.Format("{0} : [FFBB00]{1}[-]", SmartLocalization.LanguageManager.Instance.GetTextValue("code.299"), num);
                    break;
                }
                case OPTION_INDEX.VALUE_RATE_HIT:
                {
                    num = data.option2Value + data.option2Value * 0.1f * strengthen;
                    num = Formula.Round(num, 2);
                    gameItemOption.ValueOption_2 = num;
                    gameItemOption.ItemOption_2 = string.Format("{0} : [FFBB00]{1}[-]", SmartLocalization.LanguageManager.Instance.GetTextValue("code.298"), num);
                    break;
                }
                case OPTION_INDEX.VALUE_MINATK:
                {
                    num = Mathf.Floor(data.option2Value + data.option2Value * 0.1f * strengthen);
                    gameItemOption.ValueOption_2 = num;
                    gameItemOption.ItemOption_2 = string.Format("{0} : [FFBB00]{1}[-]", SmartLocalization.LanguageManager.Instance.GetTextValue("code.293"), num);
                    break;
                }
                case OPTION_INDEX.VALUE_MAXATK:
                {
                    num = Mathf.Floor(data.option2Value + data.option2Value * 0.1f * strengthen);
                    gameItemOption.ValueOption_2 = num;
                    gameItemOption.ItemOption_2 = string.Format("{0} : [FFBB00]{1}[-]", SmartLocalization.LanguageManager.Instance.GetTextValue("code.294"), num);
                    break;
                }
            }
        }
        else
        {
            gameItemOption.ValueOption_2 = 0f;
            gameItemOption.ItemOption_2 = string.Empty;
        }
        if (data.option3 != 0)
        {
            switch (data.option3)
            {
                case OPTION_INDEX.HP:
                {
                    num = Mathf.Floor(data.option3Value + data.option3Value * 0.1f * strengthen);
                    gameItemOption.ValueOption_3 = num;
                    gameItemOption.ItemOption_3 = string.Format("{0} : [FFBB00]{1}[-]", SmartLocalization.LanguageManager.Instance.GetTextValue("code.296"), num);
                    break;
                }
                case OPTION_INDEX.MP:
                {
                    num = Mathf.Floor(data.option3Value + data.option3Value * 0.1f * strengthen);
                    gameItemOption.ValueOption_3 = num;
                    gameItemOption.ItemOption_3 = string.Format("{0} : [FFBB00]{1}[-]", SmartLocalization.LanguageManager.Instance.GetTextValue("code.297"), num);
                    break;
                }
                case OPTION_INDEX.DEFENCE:
                {
                    num = data.option3Value + data.option3Value * 0.1f * strengthen;
                    num = Formula.Round(num, 2);
                    gameItemOption.ValueOption_3 = num;
                    gameItemOption.ItemOption_3 = string.Format("{0} : [FFBB00]{1}[-]", SmartLocalization.LanguageManager.Instance.GetTextValue("code.295"), num);
                    break;
                }
                case OPTION_INDEX.VALUE_CRICTICAL:
                {
                    num = data.option3Value + data.option3Value * 0.1f * strengthen;
                    num = Formula.Round(num, 2);
                    gameItemOption.ValueOption_3 = num;
                    gameItemOption.ItemOption_3 = string.Format("{0} : [FFBB00]{1}[-]", SmartLocalization.LanguageManager.Instance.GetTextValue("code.301"), num);
                    break;
                }
                case OPTION_INDEX.VALUE_EVATION:
                {
                    num = data.option3Value + data.option3Value * 0.1f * strengthen;
                    num = Formula.Round(num, 2);
                    gameItemOption.ValueOption_3 = num;
                    gameItemOption.ItemOption_3 = string.Format("{0} : [FFBB00]{1}[-]", SmartLocalization.LanguageManager.Instance.GetTextValue("code.299"), num);
                    break;
                }
                case OPTION_INDEX.VALUE_RATE_HIT:
                {
                    num = data.option3Value + data.option3Value * 0.1f * strengthen;
                    num = Formula.Round(num, 2);
                    gameItemOption.ValueOption_3 = num;
                    gameItemOption.ItemOption_3 = string.Format("{0} : [FFBB00]{1}[-]", SmartLocalization.LanguageManager.Instance.GetTextValue("code.298"), num);
                    break;
                }
                case OPTION_INDEX.VALUE_MINATK:
                {
                    num = Mathf.Floor(data.option3Value + data.option3Value * 0.1f * strengthen);
                    gameItemOption.ValueOption_3 = num;
                    gameItemOption.ItemOption_3 = string.Format("{0} : [FFBB00]{1}[-]", SmartLocalization.LanguageManager.Instance.GetTextValue("code.293"), num);
                    break;
                }
                case OPTION_INDEX.VALUE_MAXATK:
                {
                    num = Mathf.Floor(data.option3Value + data.option3Value * 0.1f * strengthen);
                    gameItemOption.ValueOption_3 = num;
                    gameItemOption.ItemOption_3 = string.Format("{0} : [FFBB00]{1}[-]", SmartLocalization.LanguageManager.Instance.GetTextValue("code.294"), num);
                    break;
                }
            }
        }
        else
        {
            gameItemOption.ValueOption_3 = 0f;
            gameItemOption.ItemOption_3 = string.Empty;
        }
        // The string "0" in tipMsg marks an item that has no tip text; any other text is copied
        // through.
        if (data.tipMsg != "0")
        {
            gameItemOption.ItemOption_Tip = string.Format("{0}", data.tipMsg);
        }
        else
        {
            gameItemOption.ItemOption_Tip = string.Empty;
        }
        return gameItemOption;
    }

    /// <summary>
    /// Legacy entry point. It builds a CreatureData from level, table index and strengthen, gathers
    /// equipment indices, and hands off to the CreatureData overload with the current player's
    /// data. Strengthen is narrowed to a byte, so only values 0–255 keep their meaning.
    /// </summary>
    [Obsolete("이 함수는 더이상 사용하지 마시고 다음 함수로 사용하십시오. SetAbilitySetting(TargetType type, CreatureData creData)")]
    public static GameAbility SetAbilitySetting(TargetType type, int TargetLevel, int TargetIndex, short TargetStrengthen, PetItem petitem = null)
    {
        CreatureData creatureDatum = new CreatureData();
        creatureDatum.Level = TargetLevel;
        creatureDatum.Strengthen = (byte)TargetStrengthen;
        // The equipment indices stay 0 when a creature comes without a PetItem.
        int weaponDBIndex = 0;
        int armorDBIndex = 0;
        int gemDBIndex = 0;
        // A creature is looked up in the pet table. A null result from FindPetList would throw on
        // the next line.
        if (type == TargetType.CreatureType)
        {
            PetData petData = Singleton<XMLSingleton>.Instance.FindPetList((short)TargetIndex);
            creatureDatum.TableIndex = TargetIndex;
            creatureDatum.Grade = petData.Cre_Value;
            if (petitem != null)
            {
                weaponDBIndex = petitem.GetItemDBIndex(ITEM_EQUIP_TYPE.WEAPON);
                armorDBIndex = petitem.GetItemDBIndex(ITEM_EQUIP_TYPE.ARMOR);
                gemDBIndex = petitem.GetItemDBIndex(ITEM_EQUIP_TYPE.GEM);
            }
        }
        else
        {
            // Characters take their equipment from the player's job data for the job's voc. Any
            // PetItem passed in is ignored on this branch.
            JobData jobData = Singleton<XMLSingleton>.Instance.FindJobList(TargetIndex);
            CharJobData charJobData = Singleton<WorldData>.Instance.m_playerData.m_charData.GetJobData(jobData.voc);
            creatureDatum.TableIndex = TargetIndex;
            creatureDatum.Grade = jobData.JT_Value;
            weaponDBIndex = charJobData.GetItemDBIndex(ITEM_EQUIP_TYPE.WEAPON);
            armorDBIndex = charJobData.GetItemDBIndex(ITEM_EQUIP_TYPE.ARMOR);
            gemDBIndex = charJobData.GetItemDBIndex(ITEM_EQUIP_TYPE.GEM);
        }
        // The indices are registered so the target overload can resolve each slot through
        // PlayerData.GetInvenItemByDataIndex.
        creatureDatum.AddItemDBIndex(ITEM_EQUIP_TYPE.WEAPON, weaponDBIndex);
        creatureDatum.AddItemDBIndex(ITEM_EQUIP_TYPE.ARMOR, armorDBIndex);
        creatureDatum.AddItemDBIndex(ITEM_EQUIP_TYPE.GEM, gemDBIndex);
        // The Grade set above is overwritten by the target overload, which reloads it from the
        // same table.
        return Formula.SetAbilitySetting(type, creatureDatum, Singleton<WorldData>.Instance.m_playerData);
    }

    /// <summary>
    /// Computes final stats. It overwrites creData's base stats and Grade from the pet or job
    /// table, so the caller's object changes. Only Level, Strengthen, TableIndex and the equipment
    /// indices are read as input. A missing pet row returns an all-default GameAbility. When
    /// playerData is null, the current player's data supplies the equipment.
    /// </summary>
    public static GameAbility SetAbilitySetting(TargetType type, CreatureData creData, PlayerData playerData = null)
    {
        GameAbility gameAbility = new GameAbility();
        // These per-level and per-strengthen growth rates apply only to HP, minimum attack and
        // maximum attack; every other stat stays at its table value.
        float hpPerLevel = 0.15f;
        float minAtkPerLevel = 0.15f;
        float maxAtkPerLevel = 0.15f;
        float hpPerStrengthen = 0.2f;
        float minAtkPerStrengthen = 0.2f;
        float maxAtkPerStrengthen = 0.2f;
        int level = creData.Level;
        // Read before the table overwrite below, which does not touch level or strengthen.
        int strengthen = creData.Strengthen;
        if (type == TargetType.CreatureType)
        {
            // Pet rows are looked up by the table index stored on creData.
            PetData data = Singleton<XMLSingleton>.Instance.FindPetList(creData.TableIndex);
            if (data == null)
            {
                return gameAbility;
            }
            creData.HP = data.Cre_Hp;
            creData.MP = data.Cre_Mp;
            creData.minATK = data.Cre_Attack;
            creData.maxATK = data.Cre_MAttack;
            creData.DEF = data.Cre_Deffence;
            creData.CRI = data.Cre_Critical;
            creData.ACC = data.Cre_Hit;
            creData.AGI = data.Cre_Dod;
            creData.AttackSpeed = data.Cre_AttackSpeed;
            creData.Grade = data.Cre_Value;
        }
        else
        {
            JobData jobDatum = Singleton<XMLSingleton>.Instance.FindJobList(creData.TableIndex);
            creData.HP = jobDatum.maxhp;
            creData.MP = jobDatum.maxmp;
            creData.minATK = jobDatum.JT_MINATK;
            creData.maxATK = jobDatum.JT_MAXATK;
            creData.DEF = jobDatum.def;
            creData.CRI = jobDatum.cri;
            creData.ACC = jobDatum.acc;
            creData.AGI = jobDatum.agi;
            creData.AttackSpeed = jobDatum.JT_AttackSpeed;
            creData.Grade = jobDatum.JT_Value;
        }
        // Grade raises only the strengthen term: each grade point adds 30% to the per-strengthen
        // rate, so grade 2 uses 0.2 × 1.6 = 0.32.
        int grade = creData.Grade;
        // HP = base × (1 + (level−1)×0.15 + strengthen×0.2×(grade×0.3+1)). Base 100, level 10,
        // strengthen 2 and grade 1 give 100 + 135 + 52 = 287 before items. Level 1 with strengthen
        // 0 leaves the base unchanged.
        float hP = creData.HP + creData.HP * (float)(level - 1) * hpPerLevel + creData.HP * (float)strengthen * (hpPerStrengthen * ((float)grade * 0.3f + 1f));
        // MP and the stats after it are not scaled by level, strengthen or grade.
        float mP = creData.MP;
        // Attack uses the same formula as HP with its own rates, so minimum and maximum scale by
        // the same factor and keep their ratio until items and rounding.
        float minATK = creData.minATK + creData.minATK * (float)(level - 1) * minAtkPerLevel + creData.minATK * (float)strengthen * (minAtkPerStrengthen * ((float)grade * 0.3f + 1f));
        float maxATK = creData.maxATK + creData.maxATK * (float)(level - 1) * maxAtkPerLevel + creData.maxATK * (float)strengthen * (maxAtkPerStrengthen * ((float)grade * 0.3f + 1f));
        float dEF = creData.DEF;
        float cRI = creData.CRI;
        float aCC = creData.ACC;
        float aGI = creData.AGI;
        float attackSpeed = creData.AttackSpeed;
        if (playerData == null)
        {
            playerData = Singleton<WorldData>.Instance.m_playerData;
        }
        // Each equipped slot is looked up in the player's inventory; a null entry adds nothing.
        InvenData invenItemByDataIndex = playerData.GetInvenItemByDataIndex(creData.GetItemDBIndex(ITEM_EQUIP_TYPE.WEAPON));
        // Bonuses from the three calls accumulate in the same GameAbility, so their order does not
        // change the result.
        gameAbility = Formula.AddAbilityFromEquipItem(gameAbility, invenItemByDataIndex);
        invenItemByDataIndex = playerData.GetInvenItemByDataIndex(creData.GetItemDBIndex(ITEM_EQUIP_TYPE.ARMOR));
        gameAbility = Formula.AddAbilityFromEquipItem(gameAbility, invenItemByDataIndex);
        invenItemByDataIndex = playerData.GetInvenItemByDataIndex(creData.GetItemDBIndex(ITEM_EQUIP_TYPE.GEM));
        gameAbility = Formula.AddAbilityFromEquipItem(gameAbility, invenItemByDataIndex);
        // Totals add base and item bonuses. Fractional stats keep one decimal, and HP, MP and
        // attack are rounded to whole numbers. Attack speed passes through unrounded and gets no
        // item bonus.
        gameAbility.Total_Def = Formula.Round(dEF + gameAbility.Item_Def, 1);
        gameAbility.Total_Cri = Formula.Round(cRI + gameAbility.Item_Cri, 1);
        gameAbility.Total_Agi = Formula.Round(aGI + gameAbility.Item_Agi, 1);
        gameAbility.Total_Acc = Formula.Round(aCC + gameAbility.Item_Acc, 1);
        gameAbility.Total_HP = Formula.Round(hP + gameAbility.Item_HP, 0);
        gameAbility.Total_MP = Formula.Round(mP + gameAbility.Item_MP, 0);
        gameAbility.Total_minAtk = Formula.Round(minATK + gameAbility.Item_minAtk, 0);
        gameAbility.Total_maxAtk = Formula.Round(maxATK + gameAbility.Item_maxAtk, 0);
        gameAbility.Total_AtkSpeed = attackSpeed;
        return gameAbility;
    }

    /// <summary>
    /// Adds one equipped item's option bonuses, scaled by that item's own strengthen, onto the
    /// running Item_ totals and returns the same GameAbility. A null inventory entry leaves the
    /// totals as they were.
    /// </summary>
    private static GameAbility AddAbilityFromEquipItem(GameAbility ga, InvenData data)
    {
        if (data == null)
        {
            return ga;
        }
        // The item's table row is found by its table index; getValue returns all zeros when that
        // row is null.
        EquipAbility value = Formula.getValue(Singleton<XMLSingleton>.Instance.FindItemList(data.TableIndex), data.Strengthen);
        ga.Item_HP = ga.Item_HP + value.Equip_HP;
        ga.Item_MP = ga.Item_MP + value.Equip_MP;
        ga.Item_minAtk = ga.Item_minAtk + value.Equip_minAtk;
        ga.Item_maxAtk = ga.Item_maxAtk + value.Equip_maxAtk;
        ga.Item_Def = ga.Item_Def + value.Equip_Def;
        ga.Item_Cri = ga.Item_Cri + value.Equip_Cri;
        ga.Item_Acc = ga.Item_Acc + value.Equip_Acc;
        ga.Item_Agi = ga.Item_Agi + value.Equip_Agi;
        return ga;
    }

    /// <summary>
    /// Adds an item's three option slots into an EquipAbility, using the same 10%-per-strengthen
    /// rule as SetGameItemOption. Slots with the same option index add together: HP options of 30
    /// and 20 at strengthen 0 give Equip_HP 50. Null data or an option index of 0 contributes
    /// nothing.
    /// </summary>
    public static EquipAbility getValue(ItemData data, byte strengthen)
    {
        EquipAbility equipAbility = new EquipAbility()
        {
            Equip_HP = 0f,
            Equip_MP = 0f,
            Equip_minAtk = 0f,
            Equip_maxAtk = 0f,
            Equip_Def = 0f,
            Equip_Cri = 0f,
            Equip_Acc = 0f,
            Equip_Agi = 0f
        };
        if (data == null)
        {
            return equipAbility;
        }
        if (data.option1 != 0)
        {
            switch (data.option1)
            {
                case OPTION_INDEX.HP:
                {
                    // HP, MP and attack are floored per slot before they are added together.
                    equipAbility.Equip_HP = equipAbility.Equip_HP + Mathf.Floor(data.option1Value + data.option1Value * 0.1f * strengthen);
                    break;
                }
                case OPTION_INDEX.MP:
                {
                    equipAbility.Equip_MP = equipAbility.Equip_MP + Mathf.Floor(data.option1Value + data.option1Value * 0.1f * strengthen);
                    break;
                }
                case OPTION_INDEX.DEFENCE:
                {
                    // Fractional stats are rounded to one decimal for each slot, and once more
                    // after all slots are added.
                    equipAbility.Equip_Def = equipAbility.Equip_Def + Formula.Round(data.option1Value + data.option1Value * 0.1f * strengthen, 1);
                    break;
                }
                case OPTION_INDEX.VALUE_CRICTICAL:
                {
                    equipAbility.Equip_Cri = equipAbility.Equip_Cri + Formula.Round(data.option1Value + data.option1Value * 0.1f * strengthen, 1);
                    break;
                }
                case OPTION_INDEX.VALUE_EVATION:
                {
                    equipAbility.Equip_Agi = equipAbility.Equip_Agi + Formula.Round(data.option1Value + data.option1Value * 0.1f * strengthen, 1);
                    break;
                }
                case OPTION_INDEX.VALUE_RATE_HIT:
                {
                    equipAbility.Equip_Acc = equipAbility.Equip_Acc + Formula.Round(data.option1Value + data.option1Value * 0.1f * strengthen, 1);
                    break;
                }
                case OPTION_INDEX.VALUE_MINATK:
                {
                    equipAbility.Equip_minAtk = equipAbility.Equip_minAtk + Mathf.Floor(data.option1Value + data.option1Value * 0.1f * strengthen);
                    break;
                }
                case OPTION_INDEX.VALUE_MAXATK:
                {
                    equipAbility.Equip_maxAtk = equipAbility.Equip_maxAtk + Mathf.Floor(data.option1Value + data.option1Value * 0.1f * strengthen);
                    break;
                }
            }
        }
        if (data.option2 != 0)
        {
            switch (data.option2)
            {
                case OPTION_INDEX.HP:
                {
                    equipAbility.Equip_HP = equipAbility.Equip_HP + Mathf.Floor(data.option2Value + data.option2Value * 0.1f * strengthen);
                    break;
                }
                case OPTION_INDEX.MP:
                {
                    equipAbility.Equip_MP = equipAbility.Equip_MP + Mathf.Floor(data.option2Value + data.option2Value * 0.1f * strengthen);
                    break;
                }
                case OPTION_INDEX.DEFENCE:
                {
                    equipAbility.Equip_Def = equipAbility.Equip_Def + Formula.Round(data.option2Value + data.option2Value * 0.1f * strengthen, 1);
                    break;
                }
                case OPTION_INDEX.VALUE_CRICTICAL:
                {
                    equipAbility.Equip_Cri = equipAbility.Equip_Cri + Formula.Round(data.option2Value + data.option2Value * 0.1f * strengthen, 1);
                    break;
                }
                case OPTION_INDEX.VALUE_EVATION:
                {
                    equipAbility.Equip_Agi = equipAbility.Equip_Agi + Formula.Round(data.option2Value + data.option2Value * 0.1f * strengthen, 1);
                    break;
                }
                case OPTION_INDEX.VALUE_RATE_HIT:
                {
                    equipAbility.Equip_Acc = equipAbility.Equip_Acc + Formula.Round(data.option2Value + data.option2Value * 0.1f * strengthen, 1);
                    break;
                }
                case OPTION_INDEX.VALUE_MINATK:
                {
                    equipAbility.Equip_minAtk = equipAbility.Equip_minAtk + Mathf.Floor(data.option2Value + data.option2Value * 0.1f * strengthen);
                    break;
                }
                case OPTION_INDEX.VALUE_MAXATK:
                {
                    equipAbility.Equip_maxAtk = equipAbility.Equip_maxAtk + Mathf.Floor(data.option2Value + data.option2Value * 0.1f * strengthen);
                    break;
                }
            }
        }
        if (data.option3 != 0)
        {
            switch (data.option3)
            {
                case OPTION_INDEX.HP:
                {
                    equipAbility.Equip_HP = equipAbility.Equip_HP + Mathf.Floor(data.option3Value + data.option3Value * 0.1f * strengthen);
                    break;
                }
                case OPTION_INDEX.MP:
                {
                    equipAbility.Equip_MP = equipAbility.Equip_MP + Mathf.Floor(data.option3Value + data.option3Value * 0.1f * strengthen);
                    break;
                }
                case OPTION_INDEX.DEFENCE:
                {
                    equipAbility.Equip_Def = equipAbility.Equip_Def + Formula.Round(data.option3Value + data.option3Value * 0.1f * strengthen, 1);
                    break;
                }
                case OPTION_INDEX.VALUE_CRICTICAL:
                {
                    equipAbility.Equip_Cri = equipAbility.Equip_Cri + Formula.Round(data.option3Value + data.option3Value * 0.1f * strengthen, 1);
                    break;
                }
                case OPTION_INDEX.VALUE_EVATION:
                {
                    equipAbility.Equip_Agi = equipAbility.Equip_Agi + Formula.Round(data.option3Value + data.option3Value * 0.1f * strengthen, 1);
                    break;
                }
                case OPTION_INDEX.VALUE_RATE_HIT:
                {
                    equipAbility.Equip_Acc = equipAbility.Equip_Acc + Formula.Round(data.option3Value + data.option3Value * 0.1f * strengthen, 1);
                    break;
                }
                case OPTION_INDEX.VALUE_MINATK:
                {
                    equipAbility.Equip_minAtk = equipAbility.Equip_minAtk + Mathf.Floor(data.option3Value + data.option3Value * 0.1f * strengthen);
                    break;
                }
                case OPTION_INDEX.VALUE_MAXATK:
                {
                    equipAbility.Equip_maxAtk = equipAbility.Equip_maxAtk + Mathf.Floor(data.option3Value + data.option3Value * 0.1f * strengthen);
                    break;
                }
            }
        }
        // Adding already-rounded floats can leave tiny binary errors, so the totals are rounded to
        // one decimal again.
        equipAbility.Equip_Def = Formula.Round(equipAbility.Equip_Def, 1);
        equipAbility.Equip_Cri = Formula.Round(equipAbility.Equip_Cri, 1);
        equipAbility.Equip_Agi = Formula.Round(equipAbility.Equip_Agi, 1);
        equipAbility.Equip_Acc = Formula.Round(equipAbility.Equip_Acc, 1);
        return equipAbility;
    }

    /// <summary>
    /// Returns the skill's description for strengthen levels 0–5. Any other level falls back to the
    /// localized text for key code.303. The skill lookup runs before the switch, even when the
    /// fallback is used.
    /// </summary>
    public static string SetSkillMsg(int SkillIndex, short SkillStrengthen)
    {
        string str = SmartLocalization.LanguageManager.Instance.GetTextValue("code.303");
        SkillData skillDatum = Singleton<XMLSingleton>.Instance.FindSkillList(SkillIndex);
        // Only strengthen levels 0 through 5 have their own message field.
        switch (SkillStrengthen)
        {
            case 0:
            {
                str = skillDatum.ST_En0Msg;
                break;
            }
            case 1:
            {
                str = skillDatum.ST_En1Msg;
                break;
            }
            case 2:
            {
                str = skillDatum.ST_En2Msg;
                break;
            }
            case 3:
            {
                str = skillDatum.ST_En3Msg;
                break;
            }
            case 4:
            {
                str = skillDatum.ST_En4Msg;
                break;
            }
            case 5:
            {
                str = skillDatum.ST_En5Msg;
                break;
            }
        }
        return str;
    }

    /// <summary>
    /// Gold needed to strengthen a creature. value picks a tier from 0 to 6, each with a base cost
    /// and a per-step cost, and the result is str × per-step + base. Tier 2 at str 3 costs 3 × 4000
    /// + 6200 = 18200. A value outside 0–6 costs 0.
    /// </summary>
    public static float CreatureStrengthenGold(int value, short str)
    {
        float gold = 0f;
        int goldPerStrengthen = 0;
        int baseGold = 0;
        switch (value)
        {
            case 0:
            {
                goldPerStrengthen = 1000;
                // Each tier's base equals the previous base plus twice the previous per-step cost:
                // 200 + 2×1000 = 2200, 2200 + 2×2000 = 6200, and so on up to 54200.
                baseGold = 200;
                // The product is computed as an int and converted to float only at the end.
                gold = (float)(str * goldPerStrengthen + baseGold);
                break;
            }
            case 1:
            {
                goldPerStrengthen = 2000;
                baseGold = 2200;
                gold = (float)(str * goldPerStrengthen + baseGold);
                break;
            }
            case 2:
            {
                goldPerStrengthen = 4000;
                baseGold = 6200;
                gold = (float)(str * goldPerStrengthen + baseGold);
                break;
            }
            case 3:
            {
                goldPerStrengthen = 5000;
                baseGold = 14200;
                gold = (float)(str * goldPerStrengthen + baseGold);
                break;
            }
            case 4:
            {
                goldPerStrengthen = 7000;
                baseGold = 24200;
                gold = (float)(str * goldPerStrengthen + baseGold);
                break;
            }
            case 5:
            {
                goldPerStrengthen = 8000;
                baseGold = 38200;
                gold = (float)(str * goldPerStrengthen + baseGold);
                break;
            }
            case 6:
            {
                goldPerStrengthen = 9000;
                baseGold = 54200;
                gold = (float)(str * goldPerStrengthen + baseGold);
                break;
            }
        }
        // Logs the computed price on every call.
        GameUtils.GameDebug.Log(string.Concat("CreStrengthenPrice : ", gold));
        return gold;
    }

    public static float ItemValueNeedGold(int value)
    {
        float gold = 0f;
        // Gold grows with the fourth power of value: 3 gives 81 × 100 = 8100, and 0 gives 0. The
        // exponent is even, so a negative value costs the same as its positive counterpart.
        gold = Mathf.Pow((float)value, 4f) * 100f;
        GameUtils.GameDebug.Log(string.Concat("ItemValueNeedGold : ", gold));
        return gold;
    }

    public static int ItemCleanPrice(int value)
    {
        int price = 0;
        // The cast applies to the Pow result before the multiply, so the rest is integer math.
        // Value 3 gives 9 × 2000 + 2000 = 20000, and value 0 still costs 2000.
        price = (int)Mathf.Pow((float)value, 2f) * 2000 + 2000;
        return price;
    }

    /// <summary>
    /// Rounds to pow decimal places by way of double. Math.Round rounds halves to even by default,
    /// and the float-to-double conversion can move a value off an exact midpoint. Results near a .5
    /// boundary may therefore differ from schoolbook rounding.
    /// </summary>
    public static float Round(float value, int pow)
    {
        return (float)Math.Round((double)value, pow);
    }

    public static int CreatureSellingPrice(int targetLevel, int targetValue)
    {
        int price = 0;
        // The price doubles with each value step and grows linearly with level: level 5 and value
        // 2 give (10 + 5) × 40 × 2³ = 4800.
        price = (10 + targetLevel) * 40 * (int)Mathf.Pow(2f, (float)(targetValue + 1));
        return price;
    }

    /// <summary>
    /// Skill upgrade cost. Gold = (1000 + 500 × parent) × (value + 1)², and runes = (parent + 1) ×
    /// (value + 1). Parent 2 and value 1 give 2000 × 4 = 8000 gold and 3 × 2 = 6 runes.
    /// </summary>
    public static Formula.PayInfo Pay_SkillUp(int TargetParentValue, int TargetValue)
    {
        Formula.PayInfo payInfo = new Formula.PayInfo()
        {
            Cnt_PayGold = (1000 + 500 * TargetParentValue) * ((TargetValue + 1) * (TargetValue + 1)),
            Cnt_PayRune = (TargetParentValue + 1) * (TargetValue + 1)
        };
        return payInfo;
    }

    /// <summary>
    /// Shows a total, and when value is non-zero appends it as a green (+value) in NGUI color
    /// markup, for example 120[1EFF00](+20)[-].
    /// </summary>
    public static string MakeUpStatFormat(float value, float totalValue)
    {
        string str = string.Empty;
        // An exact float comparison: any non-zero bonus, however small, switches to the colored
        // form.
        if (value == 0f)
        {
            str = string.Format("{0}", totalValue);
        }
        else
        {
            str = string.Format("{0}[{1}](+{2})[-]", totalValue, "1EFF00", value);
        }
        return str;
    }

    /// <summary>
    /// Range version for a min–max pair such as attack. If either bonus is non-zero, both halves
    /// get the green (+bonus) suffix, so a zero bonus can show as (+0). With no bonuses it prints
    /// "min - max".
    /// </summary>
    public static string MakeUpStatFormat(float value1, float totalValue1, float value2, float totlaValue2)
    {
        string str = string.Empty;
        if (value1 != 0f || value2 != 0f)
        {
            // The values are passed in an object array to fill the format's six placeholders.
            str = string.Format("{0}[{1}](+{2})[-] - {3}[{4}](+{5})[-]", new object[] { totalValue1, "1EFF00", value1, totlaValue2, "1EFF00", value2 });
        }
        else
        {
            str = string.Format("{0} - {1}", totalValue1, totlaValue2);
        }
        return str;
    }
}
