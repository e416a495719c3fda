/*
 * Loads every game data table into in-memory lists and dictionaries, then answers lookups against
 * them. DownloadXML runs the per-table loader coroutines one after another. Each loader either
 * parses an XML TextAsset from Resources row by row, when readType is LOCAL_XML or EDITOR, or
 * unpacks a MsgPack blob from CDNLoadManager for any other read type. Some loaders derive extra
 * state as they go: job and alliance-map indexes, map-group limits in Define.Define, and a
 * per-item craftable flag that needs the production table loaded first. The Find and Get methods
 * scan or index these collections, ReplaceLocaleData swaps text keys for localized strings in
 * place, and the skill level helpers scale effect values using a rule table built in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

using GameUtils;

using MsgPack;

using UnityEngine;
using System.Xml;

using SmartLocalization;

using Debug = UnityEngine.Debug;

/// <summary>
/// All tables live on one shared instance, which callers reach through
/// Singleton&lt;XMLSingleton&gt;.Instance, as GetNextDunIndex does for its own group lookups.
/// </summary>
public sealed class XMLSingleton : Singleton<XMLSingleton>
{
	public static string DebugName { get; set; }

	/// <summary>
	/// Each collection is filled by its matching Load coroutine. The XML branch appends to the
	/// collection already there, while the MsgPack branch replaces it with a freshly unpacked
	/// object. That is why DownloadXML calls a loader only when its collection is still empty.
	/// </summary>
	public List<AttenCheckData> AttenList = new List<AttenCheckData>();
	/// <summary>
	/// Keyed by IT_Index. A repeated index in the XML makes Dictionary.Add throw an
	/// ArgumentException, which ends the item load partway through.
	/// </summary>
	public Dictionary<int, ItemData> dic_ItemData = new Dictionary<int, ItemData>();
	public List<JobData> JobList = new List<JobData>();
	/// <summary>
	/// Built from JobList at the end of LoadJobData in both read modes, so it is filled after a
	/// MsgPack load as well; FindJobList reads only this index.
	/// </summary>
	public Dictionary<int, JobData> dic_jobData = new Dictionary<int, JobData>();
	public List<SkillData> SkillList = new List<SkillData>();
	public List<PetData> PetList = new List<PetData>();
	public List<StageData> MRT_List = new List<StageData>();
	public List<RoamingData> Roaming_List = new List<RoamingData>();
	public List<BossStageData> BRT_List = new List<BossStageData>();
	public List<MonsterData> MT_List = new List<MonsterData>();
	public List<DungeonTrapData> DTT_List = new List<DungeonTrapData>();
	public List<LoadingTipData> LoadingTip_List = new List<LoadingTipData>();
	public List<WorldMapData> WorldMap_List = new List<WorldMapData>();
	public List<AchieveQuestData> AchieveList = new List<AchieveQuestData>();
	public List<UIMsgData> UIMsgList = new List<UIMsgData>();
	public Dictionary<int, AllianceMapData> dic_AllianceMap = new Dictionary<int, AllianceMapData>();
	/// <summary>
	/// Both tutorial dictionaries are keyed by uid, so a repeated uid in the XML throws on Add.
	/// </summary>
	public Dictionary<uint, newTutorialData> dic_NewTutorial = new Dictionary<uint, newTutorialData>();
	public Dictionary<uint, NewTutorialRewData> dic_NewTutorialRew = new Dictionary<uint, NewTutorialRewData>();
	public List<DayDungeonData> DayDungeonList = new List<DayDungeonData>();
	public List<DayDungeonInfoData> DayDungeonInfoList = new List<DayDungeonInfoData>();
	public List<ProductionData> ProductionList = new List<ProductionData>();
	public List<ExpData> ExpDataList = new List<ExpData>();
	public List<GaChaInfoData> GaChaDataList = new List<GaChaInfoData>();
	public List<SkillComboData> SkillComboDataList = new List<SkillComboData>();
	public List<StatGuageData> StatGuageDataList = new List<StatGuageData>();
	public List<FeatherShopItemData> FeatherShopItemList = new List<FeatherShopItemData>();
	
	/// <summary>
	/// Written by FindWolrdMapOpen: only the first OpenMapCount entries of NormalMapIndex are valid
	/// after a call. The array has eight slots, so a ninth qualifying map throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static int OpenMapCount = 0;
	public static short[] NormalMapIndex = new short[8];

	/// <summary>
	/// BossMapCount is reset to 0 by FindWolrdMapOpen and not otherwise changed in this class.
	/// BossMapIndex is appended to by FindBossMapOpen.
	/// </summary>
	public static int BossMapCount = 0;
	public static List<WorldMapData> BossMapIndex = new List<WorldMapData>();
	/// <summary>
	/// Cleared and refilled by FindWorldMapGroup, so it reflects only the group from the latest
	/// call.
	/// </summary>
	public static List<WorldMapData> AllMapList = new List<WorldMapData>();
	/// <summary>
	/// Two-slot output buffer for FindJobVocList.
	/// </summary>
	public static JobData[] JD = new JobData[2];
	/// <summary>
	/// Maps each dungeon map ID (the king, guild and demon dungeons of an alliance-map row) to the
	/// AMIT_Index of that row. LoadAllianceMapList fills it and FindAllianceMapIndex reads it.
	/// </summary>
	public Dictionary<int, int> dic_AW_DUN_NUM = new Dictionary<int, int>();

	/// <summary>
	/// Signature of the local helper LoadAllianceMapList uses to insert into dic_AW_DUN_NUM.
	/// </summary>
	private delegate void DF_add_AW_Dundic_AW_DUN_NUM(int in_mapID, int in_tblID);

	public static bool isLoadFinish = false;

	/// <summary>
	/// Shared unpacker used by the binary branch of every loader.
	/// </summary>
	MsgPack.ObjectPacker oPacker = new MsgPack.ObjectPacker();
	refBytesClass refData = new refBytesClass();

	/// <summary>
	/// Outside play mode in the editor, the read type is forced to EDITOR unless LIVE_BIN was
	/// chosen; EDITOR then takes the same XML path as LOCAL_XML. initSkillData must run here
	/// because get_skill_LV_Calc reads m_dicSkillType without a null check.
	/// </summary>
	void Awake()
	{
		if(Application.isEditor && !Application.isPlaying && XMLSingleton.readType != TABLE_READ_TYPE.LIVE_BIN)
		{
			XMLSingleton.readType = TABLE_READ_TYPE.EDITOR;
		}
		else
		{

		}

		initSkillData();
	}
	XMLSingleton()
	{
	}
	 /// <summary>
	 /// Resources folder prefix: each XML loader loads this prefix plus its table name, e.g.
	 /// "XML/ItemList". The same table names are passed to CDNLoadManager.LoadTableData in binary
	 /// mode and serve as the keys of dicTableName.
	 /// </summary>
	 public static string DATA_XML_PATH = "XML/";
    public static string DATA_NAME_ATTEN = "AttenCheckTable";
    public static string DATA_NAME_ITEM = "ItemList";
    public static string DATA_NAME_JOB = "JobTable";
    public static string DATA_NAME_SKILL = "SkillTable";
    public static string DATA_NAME_PET = "PetXml";
    public static string DATA_NAME_MONREGEN = "MonRegen";
    public static string DATA_NAME_ROAMING = "Roaming";
    public static string DATA_NAME_BOSSREGEN = "BossRegen";
    public static string DATA_NAME_MONSTER = "Monster";
    public static string DATA_NAME_DUNGEONTRAP = "DungeonTrapTable";
    public static string DATA_NAME_LOADINGTIP = "LoadingTip";
    public static string DATA_NAME_WORLDMAP = "MapInlevTable";
    public static string DATA_NAME_ACHIEVEQUEST = "AchieveQuest";
    public static string DATA_NAME_TUTORIAL = "newTT";
    public static string DATA_NAME_ALMAPGENE = "AlMapGeneTable";
    public static string DATA_NAME_DAYDUNGEON = "DayDungeonTable";
    public static string DATA_NAME_DAYDUNGEONINFO = "DayDungeonInfoTable";
    public static string DATA_NAME_PRODUCTION = "Production";
    public static string DATA_NAME_SKILLCOMBO = "SkillCombo";
    public static string DATA_NAME_STATGUAGE = "StatGuage";
    public static string DATA_NAME_TUTORIAL_REW = "newTutoReward";
    public static string DATA_NAME_EXP = "Exp";
    public static string DATA_NAME_GACHA = "GachaTable";
    public static string DATA_NAME_FEATHERSHOP = "FeatherTable";
    
    // 서버데이터 테이블 타입 인덱스
    static Dictionary<string, int> dicTableName = new Dictionary<string, int>()
    {
        { DATA_NAME_ACHIEVEQUEST, 1 }, 
        { DATA_NAME_ALMAPGENE, 2 }, 
        { DATA_NAME_BOSSREGEN, 3 }, 
        { DATA_NAME_DUNGEONTRAP, 4 }, 
        { DATA_NAME_ITEM, 5 }, 
        { DATA_NAME_JOB, 6 }, 
        { DATA_NAME_LOADINGTIP, 7 }, 
        { DATA_NAME_WORLDMAP, 8 }, 
        { DATA_NAME_MONREGEN, 9 }, 
        { DATA_NAME_MONSTER, 10 }, 
        { DATA_NAME_TUTORIAL, 11 }, 
        { DATA_NAME_PET, 12 }, 
        { DATA_NAME_ROAMING, 13 }, 
        { DATA_NAME_SKILL, 14 }, 
        { DATA_NAME_DAYDUNGEON, 17 }, 
        { DATA_NAME_DAYDUNGEONINFO, 18 }, 
        { DATA_NAME_PRODUCTION, 19 }, 
        { DATA_NAME_TUTORIAL_REW, 20 }, 
        { DATA_NAME_EXP, 21 }, 
        { DATA_NAME_GACHA, 22 }, 
        { DATA_NAME_SKILLCOMBO, 23 }, 
        { DATA_NAME_ATTEN, 24 }, 
        { DATA_NAME_FEATHERSHOP, 25 }, 
    };

	/// <summary>
	/// Selects the source for every loader at once: LOCAL_XML and EDITOR parse XML, any other value
	/// reads MsgPack. Because it is static, it has to be set before DownloadXML starts.
	/// </summary>
	public static TABLE_READ_TYPE readType = TABLE_READ_TYPE.LOCAL_XML;
	public static bool isExportMode = false;

    /// <summary>
    /// Every loader follows this shape. The whole body runs in one step and ends with yield break.
    /// Each child element of the XML root is one row, and columns are read by child element name
    /// through the get helpers, which turn a missing column into 0 or an empty string.
    /// </summary>
    public IEnumerator LoadAttenData() {
		if ( XMLSingleton.readType == TABLE_READ_TYPE.LOCAL_XML  || XMLSingleton.readType == TABLE_READ_TYPE.EDITOR)
		{
			TextAsset src = Resources.Load<TextAsset>(DATA_XML_PATH + DATA_NAME_ATTEN);
			XmlDocument XmlDoc = new XmlDocument();
			// A missing resource leaves src null, and src.text then throws NullReferenceException.
			// Only LoadAllianceMapList checks for this case.
			XmlDoc.LoadXml(src.text);
			XmlElement root = XmlDoc.DocumentElement;
			foreach (XmlNode row in root.ChildNodes) 
			{
				AttenCheckData data = new AttenCheckData();
				data.Index = getInt( row, "ACT_Day");
				data.Value = getInt(row, "ACT_Amount");

				AttenList.Add(data);
			}
		}
		else
		{
			// The binary branch assigns a new list rather than appending, so whatever AttenList
			// held before is dropped.
			AttenList = this.oPacker.Unpack<List<AttenCheckData>>(this.readMsgPackFromLocal(DATA_NAME_ATTEN));
		}

		yield break;
    }

	/// <summary>
	/// One row per level. FindLevelExp returns the first row whose NextExp reaches a given amount,
	/// so its answer is meaningful only while the rows keep ascending NextExp.
	/// </summary>
	public IEnumerator LoadExpData()
	{
		if (XMLSingleton.readType == TABLE_READ_TYPE.LOCAL_XML || XMLSingleton.readType == TABLE_READ_TYPE.EDITOR)
		{
			TextAsset src = Resources.Load<TextAsset>(DATA_XML_PATH + DATA_NAME_EXP);
			XmlDocument XmlDoc = new XmlDocument();
			XmlDoc.LoadXml(src.text);
			XmlElement root = XmlDoc.DocumentElement;
			foreach (XmlNode row in root.ChildNodes) 
			{
				ExpData data = new ExpData();

				data.lv = getInt(row, "Level");
				data.NextExp = getFloat(row, "GetExp");
				ExpDataList.Add(data);
			}
		}
		else
		{
			ExpDataList = this.oPacker.Unpack<List<ExpData>>(this.readMsgPackFromLocal(DATA_NAME_EXP));
		}
		yield break;
	}
   
	/// <summary>
	/// Linear scan of ProductionList for a recipe that produces this item. Every item gets false
	/// while ProductionList is still empty, which is why DownloadXML loads production before items.
	/// The short index is widened to int for the comparison with RMT_GetItem.
	/// </summary>
	public bool getMakeItemCheck( short index )
	{
		foreach( ProductionData i_t in ProductionList )
		{
			if( i_t.RMT_GetItem == index )
			{
				return true;
			}
		}

		return false;
	}

    public IEnumerator LoadItemData()
    {
		if ( XMLSingleton.readType == TABLE_READ_TYPE.LOCAL_XML  || XMLSingleton.readType == TABLE_READ_TYPE.EDITOR)
		{
			TextAsset src = Resources.Load<TextAsset>(DATA_XML_PATH + DATA_NAME_ITEM);
			XmlDocument XmlDoc = new XmlDocument();
			XmlDoc.LoadXml(src.text);
			XmlElement root = XmlDoc.DocumentElement;
			foreach (XmlNode row in root.ChildNodes) 
			{
				ItemData data = new ItemData();

				data.index = getShort(row, "IT_Index");
				// The flag is computed only on the XML path. After a MsgPack load it comes from
				// the packed data, and this check is never called.
				data.b_isMakeItem = getMakeItemCheck(data.index);
				data.name = getStr(row, "IT_ItemName");
				data.icon = getStr(row, "IT_ItemIcon");
				data.kind = getInt(row, "IT_ItemKind");
				data.overLap = getInt(row, "IT_ItemOverlap");
				data.gachaLap = getInt(row, "IT_ItemGachalap");
				data.value = getInt(row, "IT_ItemValue");
				data.buyMoney = getInt(row, "IT_BuyMoney");
				data.sellMoney = getInt(row, "IT_SellMoney");
				data.buyLove = getInt(row, "IT_BuyHeart"); 
				data.buyDiamond = getShort(row, "IT_BuyCash");
                data.buyBattleCoin = getShort(row, "IT_BuyBattleCoin");
				data.option1 = getByte(row, "IT_ItemOption1");
				data.option1Value = getFloat(row, "IT_ItemOption1Value");
				data.option2 = getByte(row, "IT_ItemOption2");
				data.option2Value = getFloat(row, "IT_ItemOption2Value");
				data.option3 = getByte(row, "IT_ItemOption3");
				data.option3Value = getFloat(row, "IT_ItemOption3Value");
				data.tipMsg = getStr(row, "TipMessage");

				data.listNavi = new List<int>();
				// IT_NavPosition is a comma-separated list of integers. Entries that fail to parse
				// are logged and skipped. An empty column splits into one empty string, which is
				// also logged as a parse error.
				string[] sGetArea = getStr(row, "IT_NavPosition").Split(new char[]{','});
				int outInt = 0;
				for( int i = 0; i < sGetArea.Length; ++i )
				{
					if(int.TryParse(sGetArea[i], out outInt))
					{
						data.listNavi.Add(outInt);
					}
					else
					{
                        Debug.LogError("IT_NavPosition parse Error : " + data.index);
					}
				}
				// Removes duplicates, drops 0 and sorts ascending. For example, "3,0,3,1" becomes
				// [3,0,1] after Distinct, [3,1] after Remove, and [1,3] after Sort. Remove deletes
				// only one 0, which is enough because Distinct already ran.
				data.listNavi = data.listNavi.Distinct().ToList();
				data.listNavi.Remove(0);
				data.listNavi.Sort( (p1, p2) => p1.CompareTo(p2) );

				// A repeated IT_Index throws here.
				dic_ItemData.Add((int)data.index, data);
			}
		}
		else
		{
			dic_ItemData = this.oPacker.Unpack<Dictionary<int, ItemData>>(this.readMsgPackFromLocal(DATA_NAME_ITEM));
		}

		yield break;
	  
    }

	public IEnumerator LoadJobData()
	{
		if ( XMLSingleton.readType == TABLE_READ_TYPE.LOCAL_XML  || XMLSingleton.readType == TABLE_READ_TYPE.EDITOR)
		{
			TextAsset src = Resources.Load<TextAsset>(DATA_XML_PATH + DATA_NAME_JOB);
			XmlDocument XmlDoc = new XmlDocument();
			XmlDoc.LoadXml(src.text);
			XmlElement root = XmlDoc.DocumentElement;
			foreach (XmlNode row in root.ChildNodes) 
			{
				JobData data = new JobData();

				data.index = getShort(row, "JT_Index");
				data.name = getStr(row, "JT_Name");
				data.Model = getStr(row, "JT_Mod");
				data.j_icon = getStr(row, "JT_JobIcon");
				data.icon = getStr(row, "JT_Icon");
				data.voc = getInt(row, "JT_Voc");
				data.JT_Capa = getInt(row, "JT_Capa");
				data.acSkill1 = getShort(row, "JT_AcSkill1");
				data.acSkill2 = getInt(row, "JT_AcSkill2");
				data.paSkill = getInt(row, "JT_GetPaSkill");
				data.JT_SocialSkill = getInt(row, "JT_SocialSkill");
				data.maxhp = getInt(row, "JT_MaxHP");
				data.maxmp = getInt(row, "JT_MaxMP");
				data.JT_MINATK = getInt(row, "JT_MINATK");
				data.JT_MAXATK = getInt(row, "JT_MAXATK");
				data.def = getFloat(row, "JT_DEF");
				data.cri = getFloat(row, "JT_CRI");
				data.agi = getFloat(row, "JT_DOD");
				data.acc = getFloat(row, "JT_HIT");
				data.msg = getStr(row, "JT_Msg");
				data.JT_Value = getInt(row, "JT_Value");
				data.JT_AttackSpeed = getFloat(row, "JT_ATKSpeed");
				data.JT_AttRan = getInt(row, "JT_AttRan");
				data.JT_Hpbar = getStr(row, "JT_Hpbar");
				data.JT_Radius = getFloat(row, "JT_Radius");
				JobList.Add(data);
			}
		}
		else
		{
			JobList = this.oPacker.Unpack<List<JobData>>(this.readMsgPackFromLocal(DATA_NAME_JOB));
		}

		// Runs after either branch so the index always matches JobList. The first row with a given
		// index wins. Later duplicates are only logged and stay in JobList, where FindJobVocList
		// still sees them.
		foreach(JobData jd in JobList)
		{
			if (!dic_jobData.ContainsKey(jd.index))
			{
				dic_jobData.Add(jd.index, jd);
			}
			else
			{
                GameUtils.GameDebug.Log("same value exist id: " + jd.index);
			}
		}
		yield break;
	}

	/// <summary>
	/// 스킬 로딩
	/// </summary>
	/// <returns></returns>
    public IEnumerator LoadSkillData()
    {
		if ( XMLSingleton.readType == TABLE_READ_TYPE.LOCAL_XML  || XMLSingleton.readType == TABLE_READ_TYPE.EDITOR)
		{
			TextAsset src = Resources.Load<TextAsset>(DATA_XML_PATH + DATA_NAME_SKILL);
			XmlDocument XmlDoc = new XmlDocument();
			XmlDoc.LoadXml(src.text);
			XmlElement root = XmlDoc.DocumentElement;
			foreach (XmlNode row in root.ChildNodes) 
			{
				SkillData Skill = new SkillData();

				Skill.index = getInt(row, "ST_Index");
				Skill.name = getStr(row, "ST_SkillName");
				Skill.icon = getStr(row, "ST_Icon");
				Skill.skillKind = getInt(row, "ST_SkillKind");
				Skill.ST_LinkSkillP = getInt(row, "ST_LinkSkillP");
				Skill.skillCapa = getInt(row, "ST_SkillCapa");
				Skill.skillTextImg = getInt(row, "ST_SkillTextImg");
				Skill.skillPas = getInt(row, "ST_SkillPas");
				Skill.skillDist = getInt(row, "ST_SkillDist");
				Skill.useMana = getInt(row, "ST_UseMana");
				Skill.skillHandle = getInt(row, "ST_Handle");
				Skill.coolTime = getInt(row, "ST_CoolTime");
				Skill.ST_TipMsg = getStr(row, "ST_TipMsg");
				Skill.ST_En0Msg = getStr(row, "ST_En0Msg");
				Skill.ST_En1Msg = getStr(row, "ST_En1Msg");
				Skill.ST_En2Msg = getStr(row, "ST_En2Msg");
				Skill.ST_En3Msg = getStr(row, "ST_En3Msg");
				Skill.ST_En4Msg = getStr(row, "ST_En4Msg");
				Skill.ST_En5Msg = getStr(row, "ST_En5Msg");
				Skill.BattleMessage = getStr(row, "BattleMessage");
				Skill.ST_SkillEffCastFile = getStr(row, "ST_SkillEffCastFile");
				Skill.ST_SkillEffSinExp = getStr(row, "ST_SkillEffSinExp");
				Skill.ST_SkillEffSinExpPos = getInt(row, "ST_SkillEffSinExpPos");

				// Each skill gets one effect entry per slot 1 to 9 (the bound of 10 is exclusive),
				// keyed by slot minus one, so keys run from 0 to 8. A slot whose ST_SkillEffN
				// column is 0 or missing still gets an entry with SkillEffData defaults, so all
				// nine keys are always present.
				Skill.SkillEffDic = new Dictionary<SkillData.SK_EFF_NUM, SkillEffData>();
				int EFF_MAX = 10;
				for (int i = 1; i < EFF_MAX; i++)
				{
					SkillEffData tempData = new SkillEffData();
					int effType = getInt(row, "ST_SkillEff" + i);
					if(effType != 0)
					{
						tempData.effType = effType;
						tempData.effType = getInt(row, "ST_SkillEff" + i);
						tempData.Target = getInt(row, "ST_SkillEff" + i + "Target");
						tempData.Val = getFloat(row, "ST_SkillEff" + i + "Val");
						tempData.Prob = getInt(row, "ST_SkillEff" + i + "Prob");
						tempData.Area = getInt(row, "ST_SkillEff" + i + "Area");
						tempData.Time = getFloat(row, "ST_SkillEff" + i + "Time");

						// Each Flag column sets a level-up flag when it is non-zero. levelupFlag
						// is indexed by SK_TYPE, the same enum get_skill_LV_Calc matches against
						// m_dicSkillType.
						tempData.levelupFlag[(int)SkillData.SK_TYPE.EFF_VAL] = getInt(row, "ST_SkillEff" + i + "Val_Flag") == 0 ? false : true;
						tempData.levelupFlag[(int)SkillData.SK_TYPE.PASPROB] = getInt(row, "ST_SkillEff" + i + "Prob_Flag") == 0 ? false : true;
						tempData.levelupFlag[(int)SkillData.SK_TYPE.AREA] = getInt(row, "ST_SkillEff" + i + "Area_Flag") == 0 ? false : true;
						tempData.levelupFlag[(int)SkillData.SK_TYPE.TIME] = getInt(row, "ST_SkillEff" + i + "Time_Flag") == 0 ? false : true;

						// Explosion columns follow the pattern ST_Skill{i}EffExpFile instead of
						// ST_SkillEff{i}..., so slot 2 reads ST_Skill2EffExpFile and
						// ST_Skill2EffExpFilePos.
						tempData.ExplosionFilePos = getInt(row, "ST_Skill" + i + "EffExpFilePos");
						tempData.ExplosionFileName = getStr(row, "ST_Skill" + i + "EffExpFile");
					}
					Skill.SkillEffDic.Add((SkillData.SK_EFF_NUM)i - 1, tempData);
				}
				SkillList.Add(Skill);
			}
		}
		else
		{
			SkillList = this.oPacker.Unpack<List<SkillData>>(this.readMsgPackFromLocal(DATA_NAME_SKILL));
		}
		yield break;
	} 
	public IEnumerator LoadPetData()
	{
		if ( XMLSingleton.readType == TABLE_READ_TYPE.LOCAL_XML  || XMLSingleton.readType == TABLE_READ_TYPE.EDITOR)
		{
				TextAsset src = Resources.Load<TextAsset>(DATA_XML_PATH + DATA_NAME_PET);
				XmlDocument XmlDoc = new XmlDocument();
				XmlDoc.LoadXml(src.text);
				XmlElement root = XmlDoc.DocumentElement;
				foreach (XmlNode row in root.ChildNodes) 
				{
					PetData pet = new PetData();

					pet.Cre_Index = getShort(row, "Cre_Index");
					pet.Cre_Name = getStr(row, "Cre_Name");
					pet.Cre_Icon = getStr(row, "Cre_Icon");
					pet.Cre_Model = getStr(row, "Cre_Model");
					pet.Cre_Value = getInt(row, "Cre_Value");
					pet.Cre_Capa = getInt(row, "Cre_Capa");
					pet.Cre_SkillImm = getInt(row, "Cre_SkillImm");
					pet.Cre_Hp = getShort(row, "Cre_HP");
					pet.Cre_Mp = getShort(row, "Cre_MANA");
					pet.Cre_Deffence = getFloat(row, "Cre_Deffence");
					pet.Cre_Hit = getFloat(row, "Cre_Hit");
					pet.Cre_Dod = getFloat(row, "Cre_Dod");
					pet.Cre_Attack = getInt(row, "Cre_Attack");
					pet.Cre_MAttack = getInt(row, "Cre_MAttack");
					pet.Cre_Critical = getFloat(row, "Cre_Critical");
					pet.Cre_AttackSpeed = getFloat(row, "Cre_ATKSpeed");
					pet.Cre_MoveVelocity = getInt(row, "Cre_MoveVelocity");
					pet.Cre_AttRan = getInt(row, "Cre_AttRan");
					pet.Cre_PassSkill = getInt(row, "Cre_PassSkill");
					pet.Cre_Skill = getInt(row, "Cre_Skill");
					pet.Cre_Skill2 = getInt(row, "Cre_Skill2");
					pet.Cre_SkillCondition = getInt(row, "Cre_SkillCondition");
					pet.Cre_ResultSize = getFloat(row, "Cre_Scaling");
					pet.Cre_GetArea = new List<int>();
					// Cre_GetArea is cleaned like the item navigation list: duplicates removed, 0
					// removed, sorted ascending. Here int.Parse is used, so an empty column or a
					// non-numeric entry throws FormatException and stops the pet load instead of
					// being skipped.
					string[] sGetArea = getStr(row, "Cre_GetArea").Split(new char[]{','});
					for( int i = 0; i < sGetArea.Length; ++i )
					{
						pet.Cre_GetArea.Add(int.Parse(sGetArea[i]));
					}
					pet.Cre_GetArea = pet.Cre_GetArea.Distinct().ToList();
					pet.Cre_GetArea.Remove(0);
					pet.Cre_GetArea.Sort( (p1, p2) => p1.CompareTo(p2) );

					pet.Cre_Hpbar = getStr(row, "Cre_Hpbar");
					pet.Cre_Radius = getFloat(row, "Cre_Radius");
					PetList.Add(pet);
				}
		}
		else
		{
			PetList = this.oPacker.Unpack<List<PetData >>(this.readMsgPackFromLocal(DATA_NAME_PET));
		}
		yield break;
	}

	public IEnumerator LoadMonRegenList()
	{
		// XML처리
		if ( XMLSingleton.readType == TABLE_READ_TYPE.LOCAL_XML  || XMLSingleton.readType == TABLE_READ_TYPE.EDITOR)
		{
			TextAsset src = Resources.Load<TextAsset>(DATA_XML_PATH + DATA_NAME_MONREGEN);
			XmlDocument XmlDoc = new XmlDocument();
			XmlDoc.LoadXml(src.text);
			XmlElement root = XmlDoc.DocumentElement;
			foreach (XmlNode row in root.ChildNodes) 
			{
				// StageData is sized to StageGroupCount groups of StageGroup_MonCount monsters.
				// setMonIndex takes a zero-based group and slot, so column MRT_{g}MPt{s} lands at
				// group g-1, slot s-1, e.g. MRT_25MPt1 goes to (24, 0).
				StageData data = new StageData(Define.Define.StageGroupCount, Define.Define.StageGroup_MonCount);

				data.MRT_Index = getInt(row, "MRT_Index");

				//----------------------------
				// 1그룹(INDEX :0 ~ 3)
				data.setMonIndex(0, 0, getInt(row, "MRT_1MPt1"));
				data.setMonIndex(0, 1, getInt(row, "MRT_1MPt2"));
				data.setMonIndex(0, 2, getInt(row, "MRT_1MPt3"));
				data.setMonIndex(0, 3, getInt(row, "MRT_1MPt4"));
				//----------------------------
				// 2그룹(INDEX :4 ~ 7)
				data.setMonIndex(1, 0, getInt(row, "MRT_2MPt1"));
				data.setMonIndex(1, 1, getInt(row, "MRT_2MPt2"));
				data.setMonIndex(1, 2, getInt(row, "MRT_2MPt3"));
				data.setMonIndex(1, 3, getInt(row, "MRT_2MPt4"));
				//----------------------------
				// 3그룹(INDEX :8 ~ 11)
				data.setMonIndex(2, 0, getInt(row, "MRT_3MPt1"));
				data.setMonIndex(2, 1, getInt(row, "MRT_3MPt2"));
				data.setMonIndex(2, 2, getInt(row, "MRT_3MPt3"));
				data.setMonIndex(2, 3, getInt(row, "MRT_3MPt4"));
				//----------------------------
				// 4그룹(INDEX :12 ~ 15)
				data.setMonIndex(3, 0, getInt(row, "MRT_4MPt1"));
				data.setMonIndex(3, 1, getInt(row, "MRT_4MPt2"));
				data.setMonIndex(3, 2, getInt(row, "MRT_4MPt3"));
				data.setMonIndex(3, 3, getInt(row, "MRT_4MPt4"));
				//----------------------------
				// 5그룹(INDEX :16 ~ 19)
				data.setMonIndex(4, 0, getInt(row, "MRT_5MPt1"));
				data.setMonIndex(4, 1, getInt(row, "MRT_5MPt2"));
				data.setMonIndex(4, 2, getInt(row, "MRT_5MPt3"));
				data.setMonIndex(4, 3, getInt(row, "MRT_5MPt4"));
				//----------------------------
				// 6그룹(INDEX :20 ~ 23)
				data.setMonIndex(5, 0, getInt(row, "MRT_6MPt1"));
				data.setMonIndex(5, 1, getInt(row, "MRT_6MPt2"));
				data.setMonIndex(5, 2, getInt(row, "MRT_6MPt3"));
				data.setMonIndex(5, 3, getInt(row, "MRT_6MPt4"));
				//----------------------------
				// 7그룹(INDEX :24 ~ 27)
				data.setMonIndex(6, 0, getInt(row, "MRT_7MPt1"));
				data.setMonIndex(6, 1, getInt(row, "MRT_7MPt2"));
				data.setMonIndex(6, 2, getInt(row, "MRT_7MPt3"));
				data.setMonIndex(6, 3, getInt(row, "MRT_7MPt4"));
				//----------------------------
				// 8그룹(INDEX :28 ~ 31)
				data.setMonIndex(7, 0, getInt(row, "MRT_8MPt1"));
				data.setMonIndex(7, 1, getInt(row, "MRT_8MPt2"));
				data.setMonIndex(7, 2, getInt(row, "MRT_8MPt3"));
				data.setMonIndex(7, 3, getInt(row, "MRT_8MPt4"));
				//----------------------------
				// 9그룹(INDEX :32 ~ 35)
				data.setMonIndex(8, 0, getInt(row, "MRT_9MPt1"));
				data.setMonIndex(8, 1, getInt(row, "MRT_9MPt2"));
				data.setMonIndex(8, 2, getInt(row, "MRT_9MPt3"));
				data.setMonIndex(8, 3, getInt(row, "MRT_9MPt4"));
				//----------------------------
				// 10그룹(INDEX :36 ~ 39)
				data.setMonIndex(9, 0, getInt(row, "MRT_10MPt1"));
				data.setMonIndex(9, 1, getInt(row, "MRT_10MPt2"));
				data.setMonIndex(9, 2, getInt(row, "MRT_10MPt3"));
				data.setMonIndex(9, 3, getInt(row, "MRT_10MPt4"));
				//----------------------------
				// 11그룹(INDEX :40 ~ 43)
				data.setMonIndex(10, 0, getInt(row, "MRT_11MPt1"));
				data.setMonIndex(10, 1, getInt(row, "MRT_11MPt2"));
				data.setMonIndex(10, 2, getInt(row, "MRT_11MPt3"));
				data.setMonIndex(10, 3, getInt(row, "MRT_11MPt4"));
				//----------------------------
				// 12그룹(INDEX :44 ~ 47)
				data.setMonIndex(11, 0, getInt(row, "MRT_12MPt1"));
				data.setMonIndex(11, 1, getInt(row, "MRT_12MPt2"));
				data.setMonIndex(11, 2, getInt(row, "MRT_12MPt3"));
				data.setMonIndex(11, 3, getInt(row, "MRT_12MPt4"));
				//----------------------------
				// 13그룹(INDEX :48 ~ 51)
				data.setMonIndex(12, 0, getInt(row, "MRT_13MPt1"));
				data.setMonIndex(12, 1, getInt(row, "MRT_13MPt2"));
				data.setMonIndex(12, 2, getInt(row, "MRT_13MPt3"));
				data.setMonIndex(12, 3, getInt(row, "MRT_13MPt4"));
				//----------------------------
				// 14그룹(INDEX :52 ~ 55)
				data.setMonIndex(13, 0, getInt(row, "MRT_14MPt1"));
				data.setMonIndex(13, 1, getInt(row, "MRT_14MPt2"));
				data.setMonIndex(13, 2, getInt(row, "MRT_14MPt3"));
				data.setMonIndex(13, 3, getInt(row, "MRT_14MPt4"));
				//----------------------------
				// 15그룹(INDEX :56 ~ 59)
				data.setMonIndex(14, 0, getInt(row, "MRT_15MPt1"));
				data.setMonIndex(14, 1, getInt(row, "MRT_15MPt2"));
				data.setMonIndex(14, 2, getInt(row, "MRT_15MPt3"));
				data.setMonIndex(14, 3, getInt(row, "MRT_15MPt4"));
				//----------------------------
				// 16그룹(INDEX :60 ~ 63)
				data.setMonIndex(15, 0, getInt(row, "MRT_16MPt1"));
				data.setMonIndex(15, 1, getInt(row, "MRT_16MPt2"));
				data.setMonIndex(15, 2, getInt(row, "MRT_16MPt3"));
				data.setMonIndex(15, 3, getInt(row, "MRT_16MPt4"));
				//----------------------------
				// 17그룹(INDEX :64 ~ 67)
				data.setMonIndex(16, 0, getInt(row, "MRT_17MPt1"));
				data.setMonIndex(16, 1, getInt(row, "MRT_17MPt2"));
				data.setMonIndex(16, 2, getInt(row, "MRT_17MPt3"));
				data.setMonIndex(16, 3, getInt(row, "MRT_17MPt4"));
				//----------------------------
				// 18그룹(INDEX :68 ~ 71)
				data.setMonIndex(17, 0, getInt(row, "MRT_18MPt1"));
				data.setMonIndex(17, 1, getInt(row, "MRT_18MPt2"));
				data.setMonIndex(17, 2, getInt(row, "MRT_18MPt3"));
				data.setMonIndex(17, 3, getInt(row, "MRT_18MPt4"));
				//----------------------------
				// 19그룹(INDEX :72 ~ 75)
				data.setMonIndex(18, 0, getInt(row, "MRT_19MPt1"));
				data.setMonIndex(18, 1, getInt(row, "MRT_19MPt2"));
				data.setMonIndex(18, 2, getInt(row, "MRT_19MPt3"));
				data.setMonIndex(18, 3, getInt(row, "MRT_19MPt4"));
				//----------------------------
				// 20그룹(INDEX :76 ~ 79)
				data.setMonIndex(19, 0, getInt(row, "MRT_20MPt1"));
				data.setMonIndex(19, 1, getInt(row, "MRT_20MPt2"));
				data.setMonIndex(19, 2, getInt(row, "MRT_20MPt3"));
				data.setMonIndex(19, 3, getInt(row, "MRT_20MPt4"));
				//----------------------------
				// 25그룹(INDEX :96 ~ 99)
				data.setMonIndex(24, 0, getInt(row, "MRT_25MPt1"));
				data.setMonIndex(24, 1, getInt(row, "MRT_25MPt2"));
				data.setMonIndex(24, 2, getInt(row, "MRT_25MPt3"));
				data.setMonIndex(24, 3, getInt(row, "MRT_25MPt4"));
				//----------------------------
				data.MRT_BOSS = getInt(row, "MRT_BOSS");
				data.MRT_LV_Boss = getInt(row, "MRT_LV_Boss");
				data.MRT_LV_Min= getInt(row, "MRT_LV_Min");
				data.MRT_LV_Max = getInt(row, "MRT_LV_Max");
				data.MON_AbilityType = (MapLoadData.AbilityType)getInt(row, "MRT_AbilityType");
				data.MON_AbilityLV = getFloat(row, "MRT_AbilityLV");
				data.MON_SkillLV = getInt(row, "MRT_SkillLV");
				MRT_List.Add(data);
			}
		}
		else
		{
			MRT_List = this.oPacker.Unpack<List<StageData>>(this.readMsgPackFromLocal(DATA_NAME_MONREGEN));
		}
		yield break;
	}

	public IEnumerator LoadRoamingList()
	{
		if ( XMLSingleton.readType == TABLE_READ_TYPE.LOCAL_XML  || XMLSingleton.readType == TABLE_READ_TYPE.EDITOR)
		{
			TextAsset src = Resources.Load<TextAsset>(DATA_XML_PATH + DATA_NAME_ROAMING);
			XmlDocument XmlDoc = new XmlDocument();
			XmlDoc.LoadXml(src.text);
			XmlElement root = XmlDoc.DocumentElement;
			foreach (XmlNode row in root.ChildNodes) 
			{
				RoamingData data = new RoamingData();
				data.roaming_Index = getInt(row, "roaming_Index");
				data.roaming_Group = new List<string>();
				data.roaming_End = new List<string>();
				// Every row gets exactly ten group strings and ten end strings, in column order. A
				// missing column adds an empty string instead of shortening the list, so
				// roaming_Group and roaming_End stay aligned by position.
				for( var i = 1; i <= 10; ++i )
				{
					data.roaming_Group.Add(getStr(row, "roaming_Group" + i));
					data.roaming_End.Add(getStr(row, "roaming_End" + i));
				}
				Roaming_List.Add(data);
			}
		}
		else
		{
			Roaming_List = this.oPacker.Unpack<List<RoamingData>>(this.readMsgPackFromLocal(DATA_NAME_ROAMING));
		}
		yield break;
	}

	public IEnumerator LoadBossRegenList()
	{
		if ( XMLSingleton.readType == TABLE_READ_TYPE.LOCAL_XML  || XMLSingleton.readType == TABLE_READ_TYPE.EDITOR)
		{
			TextAsset src = Resources.Load<TextAsset>(DATA_XML_PATH + DATA_NAME_BOSSREGEN);
			XmlDocument XmlDoc = new XmlDocument();
			XmlDoc.LoadXml(src.text);
			XmlElement root = XmlDoc.DocumentElement;
			foreach (XmlNode row in root.ChildNodes) 
			{
				BossStageData data = new BossStageData();

				data.BRT_Index = getInt(row, "BRT_Index");
				data.BRT_PrefabName = getStr(row, "BRT_PrefabName");
				data.BRT_BOSS1 = getInt(row, "BRT_BOSS1");
				data.BRT_LV_BOSS1 = getInt(row, "BRT_LV_BOSS1");
				BRT_List.Add(data);
			}
		}
		else
		{
			BRT_List = this.oPacker.Unpack<List<BossStageData>>(this.readMsgPackFromLocal(DATA_NAME_BOSSREGEN));
		}
		yield break;
	}

	public IEnumerator LoadMonsterList()
	{
		if ( XMLSingleton.readType == TABLE_READ_TYPE.LOCAL_XML  || XMLSingleton.readType == TABLE_READ_TYPE.EDITOR)
		{
			TextAsset src = Resources.Load<TextAsset>(DATA_XML_PATH + DATA_NAME_MONSTER);
			XmlDocument XmlDoc = new XmlDocument();
			XmlDoc.LoadXml(src.text);
			XmlElement root = XmlDoc.DocumentElement;
			foreach (XmlNode row in root.ChildNodes) 
			{
				MonsterData data = new MonsterData();

				data.MT_Index = getInt(row, "MT_Index");
				data.MT_Name = getStr(row, "MT_Name");
				data.MT_Icon = getStr(row, "MT_Icon");
				data.MT_Model = getStr(row, "MT_Model");
				data.MT_MonsterAttri = getInt(row, "MT_MonsterAttri");
				data.MT_Capa = getInt(row, "MT_Capa");
				data.MT_SkillImm = getInt(row, "MT_SkillImm");
				data.MT_HP = getInt(row, "MT_HP");
				data.MT_Defence = getFloat(row, "MT_Defence");
				data.MT_Hit = getFloat(row, "MT_Hit");
				data.MT_Dod = getFloat(row, "MT_Dod");
				data.MT_Critical = getFloat(row, "MT_Critical");
				data.MT_MoveVelocity = getInt(row, "MT_MoveVelocity");
				data.MT_Attack = getInt(row, "MT_Attack");
				data.MT_MAttack = getInt(row, "MT_MAttack");
				data.MT_AttRan = getInt(row, "MT_AttRan");
				data.MT_PassSkill = getInt(row, "MT_PassSkill");
				data.MT_Skill1 = getInt(row, "MT_Skill1");
				data.MT_Skill2 = getInt(row, "MT_Skill2");
				data.MT_Skill3 = getInt(row, "MT_Skill3");
				data.MT_Skill1Condition = getInt(row, "MT_Skill1Condition");
				data.MT_Skill2Condition = getInt(row, "MT_Skill2Condition");
				data.MT_Skill3Condition = getInt(row, "MT_Skill3Condition");
				data.MT_Skill1Prob = getInt(row, "MT_Skill1Prob");
				data.MT_Skill2Prob = getInt(row, "MT_Skill2Prob");
				data.MT_Skill3Prob = getInt(row, "MT_Skill3Prob");
				data.MT_Skill1CheDelay = getInt(row, "MT_Skill1CheDelay");
				data.MT_Skill2CheDelay = getInt(row, "MT_Skill2CheDelay");
				data.MT_Skill3CheDelay = getInt(row, "MT_Skill3CheDelay");
				data.MT_Size = getFloat(row, "MT_Size");
				data.MT_Value = getInt(row, "MT_Value");
				data.MT_Hpbar = getStr(row, "MT_Hpbar");
				data.MT_Radius = getFloat(row, "MT_Radius");
				MT_List.Add(data);
			}
		}
		else
		{
			MT_List = this.oPacker.Unpack<List<MonsterData>>(this.readMsgPackFromLocal(DATA_NAME_MONSTER));
		}
		yield break;
	}
   
	public IEnumerator LoadDTTList()
	{
		if ( XMLSingleton.readType == TABLE_READ_TYPE.LOCAL_XML  || XMLSingleton.readType == TABLE_READ_TYPE.EDITOR)
		{
			TextAsset src = Resources.Load<TextAsset>(DATA_XML_PATH + DATA_NAME_DUNGEONTRAP);
			XmlDocument XmlDoc = new XmlDocument();
			XmlDoc.LoadXml(src.text);
			XmlElement root = XmlDoc.DocumentElement;
			foreach (XmlNode row in root.ChildNodes) 
			{
				DungeonTrapData data = new DungeonTrapData();

				data.DTT_Index = getInt(row, "DTT_Index");
				data.DTT_Eff_01 = getStr(row, "DTT_Eff_01");
				data.DTT_Eff_02 = getStr(row, "DTT_Eff_02");
				data.DTT_Eff_03 = getStr(row, "DTT_Eff_03");
				data.DTT_Mag_Coordinate_01 = getStr(row, "DTT_Mag_Coordinate_01");
				data.DTT_Mag_Coordinate_02 = getStr(row, "DTT_Mag_Coordinate_02");
				data.DTT_Mag_Coordinate_03 = getStr(row, "DTT_Mag_Coordinate_03");
				data.DTT_Model_01 = getStr(row, "DTT_Model_01");
				data.DTT_Model_02 = getStr(row, "DTT_Model_02");
				data.DTT_Model_03 = getStr(row, "DTT_Model_03");
				data.DTT_SkillKind_01 = getInt(row, "DTT_SkillKind_01");
				data.DTT_SkillKind_02 = getInt(row, "DTT_SkillKind_02");
				data.DTT_SkillKind_03 = getInt(row, "DTT_SkillKind_03");
				DTT_List.Add(data);
			}
		}
		else
		{
			DTT_List = this.oPacker.Unpack<List<DungeonTrapData>>(this.readMsgPackFromLocal(DATA_NAME_DUNGEONTRAP));
		}
		yield break;
	}

    public IEnumerator LoadLoadingTipList()
    {
		if ( XMLSingleton.readType == TABLE_READ_TYPE.LOCAL_XML  || XMLSingleton.readType == TABLE_READ_TYPE.EDITOR)
		{
			TextAsset src = Resources.Load<TextAsset>(DATA_XML_PATH + DATA_NAME_LOADINGTIP);
			XmlDocument XmlDoc = new XmlDocument();
			XmlDoc.LoadXml(src.text);
			XmlElement root = XmlDoc.DocumentElement;
			foreach (XmlNode row in root.ChildNodes) 
			{
				LoadingTipData data = new LoadingTipData();

				// getUInt throws on non-numeric text, so a malformed tip index stops this load.
				data.Tip_Index = getUInt(row, "LoadTipMsgIndex");
				data.Tip_Msg = getStr(row, "LoadTipMessage");

				LoadingTip_List.Add(data);
			}
		}
		else
		{
			LoadingTip_List = this.oPacker.Unpack<List<LoadingTipData>>(this.readMsgPackFromLocal(DATA_NAME_LOADINGTIP));
		}
		yield break;
    }
	public IEnumerator LoadWorldMapList()
	{
		if ( XMLSingleton.readType == TABLE_READ_TYPE.LOCAL_XML  || XMLSingleton.readType == TABLE_READ_TYPE.EDITOR)
		{
			TextAsset src = Resources.Load<TextAsset>(DATA_XML_PATH + DATA_NAME_WORLDMAP);
			XmlDocument XmlDoc = new XmlDocument();
			XmlDoc.LoadXml(src.text);
			XmlElement root = XmlDoc.DocumentElement;
			foreach (XmlNode row in root.ChildNodes) 
			{
				WorldMapData data = new WorldMapData();

				data.MLT_Index = getShort(row, "MLT_Index");
				data.MLT_Title = getStr(row, "MLT_Title");
				data.MLT_Name = getStr(row, "MLT_Name");
				data.MLT_Group = getInt(row, "MLT_Group");
				data.MLT_ClearMap = getInt(row, "MLT_ClearMap");
				data.MLT_UseEng = getShort(row, "MLT_UseEng");
				data.MLT_UseItem = getShort(row, "MLT_UseItem");
				data.MLT_GetItem = getStr(row, "MLT_RewItem");
				data.MLT_Kind = getInt(row, "MLT_Kind");
				data.MLT_File = getStr(row, "MLT_File");
				data.PL_Camera_Position = getStr(row, "PL_Camera_Position");		/// 카메라 포지션
				data.PL_Camera_Rotation = getStr(row, "PL_Camera_Rotation");		/// 카메라 로테이션
				data.SKY_File = getStr(row, "SKY_File");
				data.MLT_Boss = getInt(row, "MLT_Monster");
				data.MLT_Appear = getStr(row, "MLT_Appear");
				data.MLT_SeDunLEV = getShort(row, "MLT_SeDunLEV");
				data.LightMapName = getStr(row, "MLT_LightMapName");

				WorldMap_List.Add(data);
			}
		}
		else
		{
			WorldMap_List = this.oPacker.Unpack<List<WorldMapData>>(this.readMsgPackFromLocal(DATA_NAME_WORLDMAP));
		}

		// Derives map limits from the loaded table in either read mode. MAXGROUP ends up as the
		// group of the last DUNGEON row in list order, not necessarily the largest group;
		// MAXNORTHGROUP works the same way for NORTH_DUNGEON rows. MAXDUNINDEX is the dungeon
		// count minus one: 40 dungeon rows give 39, and none gives -1.
		int mapcount = 0;
		foreach(WorldMapData wmap in WorldMap_List)
		{
			if(wmap.MLT_Kind == (short)Define.MAP_KIND.DUNGEON)
			{
				mapcount++;
				Define.Define.MAXGROUP = wmap.MLT_Group;
			}
			else if(wmap.MLT_Kind == (short)Define.MAP_KIND.NORTH_DUNGEON)
			{
				Define.Define.MAXNORTHGROUP = wmap.MLT_Group;
			}
		}
		Define.Define.MAXDUNINDEX = mapcount - 1;
		yield break;
	}
	public IEnumerator LoadAchieveQuestList()
	{
		if ( XMLSingleton.readType == TABLE_READ_TYPE.LOCAL_XML  || XMLSingleton.readType == TABLE_READ_TYPE.EDITOR)
		{
			TextAsset src = Resources.Load<TextAsset>(DATA_XML_PATH + DATA_NAME_ACHIEVEQUEST);
			XmlDocument XmlDoc = new XmlDocument();
			XmlDoc.LoadXml(src.text);
			XmlElement root = XmlDoc.DocumentElement;
			foreach (XmlNode row in root.ChildNodes) 
			{
				AchieveQuestData data = new AchieveQuestData();

				data.QuestIndex = getShort(row, "QM_Index");
				data.QuestGroup = getInt(row, "QM_Group");
				data.QuestLinkIndex = getShort(row, "QM_Link");
				data.QuestName = getStr(row, "QM_Name");
				data.QuestText = getStr(row, "QM_Text");
				data.QuestKind = getInt(row, "QM_Kind");
				data.QuestCount = getInt(row, "QM_Count");
				data.QuestRewardIndex = getShort(row, "QM_RewardKind");
				data.QuestRewardCount = getInt(row, "QM_RewardCount");
				AchieveList.Add(data);
			}
		}
		else
		{
			AchieveList = this.oPacker.Unpack<List<AchieveQuestData>>(this.readMsgPackFromLocal(DATA_NAME_ACHIEVEQUEST));
		}
		yield break;
	}

	/// <summary>
	/// 신규 튜토리얼
	/// </summary>
	/// <returns></returns>
	public IEnumerator loadNewTTData()
	{
		if ( XMLSingleton.readType == TABLE_READ_TYPE.LOCAL_XML  || XMLSingleton.readType == TABLE_READ_TYPE.EDITOR)
		{
			TextAsset src = Resources.Load<TextAsset>(DATA_XML_PATH + DATA_NAME_TUTORIAL);
			XmlDocument XmlDoc = new XmlDocument();
			XmlDoc.LoadXml(src.text);
			XmlElement root = XmlDoc.DocumentElement;
			foreach (XmlNode row in root.ChildNodes) 
			{
				newTutorialData data = new newTutorialData();

				data.uid = getUInt(row, "TT_uid");
				data.gender = getByte(row, "TT_Gender"); //성별
				data.category = getByte(row, "TT_Category");//튜토리얼 단위
				data.group = getByte(row, "TT_Group"); // 튜토리얼 그룹
				data.serial = getByte(row, "TT_Serial");//튜토리얼 그룹내 순번
				data.isSave = Util.IsFlag(getInt(row, "TT_save"), 1);//이전 튜토리얼 다시 출력 여부
				data.messageType = (TutorialMessageType)getInt(row, "TT_messageType");//말풍선 방향
				data.message = getStr(row, "TT_Message");//튜토리얼 출력 메시지
				data.spLeftName = getStr(row, "TT_TTspLeftName");//긴급조우 Sprite 이름
				data.spRightName = getStr(row, "TT_TTspRightName");//긴급조우 Sprite 이름
				data.btnIdx = getByte(row, "TT_BtnIdx");//버튼 Index
				data.point = getStr(row, "TT_ArrowPosition");//화살표
				data.isButtonExecute = Util.IsFlag(getInt(row, "TT_IsBtnExecute"), 1);//버튼 활성
				data.forceActType = (TT_ForceActType)getInt(row, "TT_ForceActType");//강제 액션 완료타입
				data.forceActValue = getInt(row, "TT_ForceActValue");//강제 액션 완료 value
				data.startCallType = (TT_StartCallType)getInt(row, "TT_startCall");//튜토리얼 출력 위치
				data.startCallValue = getByte(row, "TT_startCall_Value");
				data.nextCallType = (TT_nextCallType)getInt(row, "TT_nextCall");//다음 튜토리얼 출력 위치
				data.nextCallValue = getByte(row, "TT_nextCall_Value");

				// A repeated TT_uid throws on Add.
				dic_NewTutorial.Add(data.uid, data);
			}
		}
		else
		{
			dic_NewTutorial = this.oPacker.Unpack<Dictionary<uint, newTutorialData>>(this.readMsgPackFromLocal(DATA_NAME_TUTORIAL));
		}

		yield break;
	}

	/// <summary>
	/// 신규 튜토리얼 보상
	/// </summary>
	/// <returns></returns>
	public IEnumerator loadNewTTRewData()
	{
		if ( XMLSingleton.readType == TABLE_READ_TYPE.LOCAL_XML  || XMLSingleton.readType == TABLE_READ_TYPE.EDITOR)
		{
			TextAsset src = Resources.Load<TextAsset>(DATA_XML_PATH + DATA_NAME_TUTORIAL_REW);
			XmlDocument XmlDoc = new XmlDocument();
			XmlDoc.LoadXml(src.text);
			XmlElement root = XmlDoc.DocumentElement;
			foreach (XmlNode row in root.ChildNodes) 
			{
				NewTutorialRewData data = new NewTutorialRewData();

				data.TT_UID = getUInt(row, "TT_UID");//튜토리얼 테이블의 uid
				data.TT_amount1 = getInt(row, "TT_amount1");//보상설명 얼마나 보여지는지
				data.TT_R_Index1 = getInt(row, "TT_R_Index1");//보상 폰트(tutoRew_Font.xml)
				data.TT_Reward1 = getInt(row, "TT_Reward1");//첫번째 보상 아이템 index
				data.TT_amount2 = getInt(row, "TT_amount2");//보상설명 얼마나 보여지는지
				data.TT_R_Index2 = getInt(row, "TT_R_Index2");//보상 폰트(tutoRew_Font.xml)
				data.TT_Reward2 = getInt(row, "TT_Reward2");//두번째 보상 아이템 index
				data.TT_amount3 = getInt(row, "TT_amount3");//보상설명 얼마나 보여지는지
				data.TT_R_Index3 = getInt(row, "TT_R_Index3");//보상 폰트(tutoRew_Font.xml)
				data.TT_Reward3 = getInt(row, "TT_Reward3");//세번째 보상 아이템 index

				// Keyed by the tutorial uid the reward belongs to, so a tutorial has at most one
				// reward row, and a repeat throws.
				dic_NewTutorialRew.Add(data.TT_UID, data);
			}
		}
		else
		{
			dic_NewTutorialRew = this.oPacker.Unpack<Dictionary<uint, NewTutorialRewData>>(this.readMsgPackFromLocal(DATA_NAME_TUTORIAL_REW));
		}

		yield break;
	}

	/// <summary>
	/// 동맹맵 테이블
	/// </summary>
	public IEnumerator LoadAllianceMapList()
	{
		if ( XMLSingleton.readType == TABLE_READ_TYPE.LOCAL_XML  || XMLSingleton.readType == TABLE_READ_TYPE.EDITOR)
		{
			// Unlike the other loaders, a missing alliance-map resource just ends the coroutine.
			// dic_AllianceMap and dic_AW_DUN_NUM stay empty, and because the count stays 0,
			// DownloadXML tries this table again on its next run.
			TextAsset src = Resources.Load<TextAsset>(DATA_XML_PATH + DATA_NAME_ALMAPGENE);

			if(src == null)
			{
				yield break;
			}

			XmlDocument XmlDoc = new XmlDocument();
			XmlDoc.LoadXml(src.text);
			XmlElement root = XmlDoc.DocumentElement;
			foreach (XmlNode row in root.ChildNodes) 
			{
				AllianceMapData data = new AllianceMapData(Define.Define.AMGroupCount, Define.Define.AMGroup_MonCount);

				data.AMIT_Index = getInt(row, "AMIT_Index");
				data.AMIT_KingDun = getInt(row, "AMIT_KingDun");
				data.AMIT_GuildDun = getInt(row, "AMIT_GuildDun");
				data.AMIT_DemonDun = getInt(row, "AMIT_DemonDun");
				data.AMIT_Kind = getInt(row, "AMIT_Kind");
				data.AMIT_MapFile = getStr(row, "AMIT_MapFile"); //맵타일
				data.AMIT_Score1 = getInt(row, "AMIT_Score1");
				data.AMIT_Score2 = getInt(row, "AMIT_Score2");
				data.AMIT_Score3 = getInt(row, "AMIT_Score3");
				data.AMIT_Dun1Lv = getInt(row, "AMIT_Dun1Lv");
				data.AMIT_Dun2Lv = getInt(row, "AMIT_Dun2Lv");
				data.AMIT_Dun3Lv = getInt(row, "AMIT_Dun3Lv");
				data.AMIT_Stage = getInt(row, "AMIT_Stage");
				data.lightMapName = getStr(row, "AMIT_LightMapName");//라이트맵 이미지 이름

                //=======================================
                // ■ MONKIND (총30개) 
                for (int i = 0; i < 5; i++)
                {
                    for (int j = 0; j < 6;j++ )
                    {
                        // Reads 5 groups of 6 slots, 30 columns from AMIT_1MPt1 to AMIT_5MPt6.
                        // setMonIndex gets the zero-based group i and slot j, so AMIT_3MPt2 is
                        // stored at (2, 1).
                        string MdonKind = "AMIT_" + (i + 1) + "MPt" + (j + 1);
                        data.setMonIndex(i, j, getInt(row, MdonKind));
                    }
                }
                

				//=======================================
				data.AMIT_1LVRewMoney = getInt(row, "AMIT_1LVRewMoney");
				data.AMIT_2LVRewMoney = getInt(row, "AMIT_2LVRewMoney");
				data.AMIT_3LVRewMoney = getInt(row, "AMIT_3LVRewMoney");
				data.MON_AbilityType = (MapLoadData.AbilityType)getInt(row, "AMIT_AbilityType");
				data.MON_AbilityLV = getFloat(row, "AMIT_AbilityLV");
				data.MON_SkillLV = getInt(row, "AMIT_SkillLV");

				// A repeated AMIT_Index throws on Add.
				dic_AllianceMap.Add(data.AMIT_Index, data);
			}
		}
		else
		{
			dic_AllianceMap = this.oPacker.Unpack<Dictionary<int, AllianceMapData>>(this.readMsgPackFromLocal(DATA_NAME_ALMAPGENE));
		}

		// Builds the reverse index used by FindAllianceMapIndex, after either branch. Each row
		// registers its king, guild and demon dungeon IDs. When two rows share a dungeon ID, the
		// row reached first in dictionary enumeration keeps it and later ones are only logged. An
		// ID of 0 is registered like any other value.
		foreach(KeyValuePair<int, AllianceMapData> kv in dic_AllianceMap)
		{
			DF_add_AW_Dundic_AW_DUN_NUM d_func = 
				(in_mapID, in_tblID) =>
				{
					if(!dic_AW_DUN_NUM.ContainsKey(in_mapID))
					{
						dic_AW_DUN_NUM.Add(in_mapID, in_tblID);
					}
					else
					{
                        GameUtils.GameDebug.Log ("AW_TBL in_mapID[" + in_mapID.ToString() + "] is allready exist");
					}

					return;
				};

			d_func(kv.Value.AMIT_KingDun, kv.Value.AMIT_Index);
			d_func(kv.Value.AMIT_GuildDun, kv.Value.AMIT_Index);
			d_func(kv.Value.AMIT_DemonDun, kv.Value.AMIT_Index);
		}

		yield break;
	}

	/// <summary>
	/// 데일리 던전 테이블
	/// </summary>
	/// <returns></returns>
	public IEnumerator LoadDayDungeonList()
	{
		if (XMLSingleton.readType == TABLE_READ_TYPE.LOCAL_XML || XMLSingleton.readType == TABLE_READ_TYPE.EDITOR)
		{
			TextAsset src = Resources.Load<TextAsset>(DATA_XML_PATH + DATA_NAME_DAYDUNGEON);
			XmlDocument XmlDoc = new XmlDocument();
			XmlDoc.LoadXml(src.text);
			XmlElement root = XmlDoc.DocumentElement;
			foreach (XmlNode row in root.ChildNodes) 
			{
				DayDungeonData data = new DayDungeonData();

				data.DAY_IDX = getInt(row, "DAY_IDX");
				data.DAY_GROUP = getInt(row, "DAY_GROUP");
				data.MLT_Index = getInt(row, "MLT_Index");
				data.DAY_REWINDEX1 = getInt(row, "DAY_REWINDEX1");
				data.DAY_Amount1 = getInt(row, "DAY_Amount1");
				data.DAY_REWINDEX2 = getInt(row, "DAY_REWINDEX2");
				data.DAY_Amount2 = getInt(row, "DAY_Amount2");

				DayDungeonList.Add(data);
			}
		}
		else
		{
			DayDungeonList = this.oPacker.Unpack<List<DayDungeonData>>(this.readMsgPackFromLocal(DATA_NAME_DAYDUNGEON));
		}
		yield break;
	}

	/// <summary>
	/// 데일리 던전 테이블2
	/// </summary>
	/// <returns></returns>
	public IEnumerator LoadDayDungeonInfoList()
	{
		if (XMLSingleton.readType == TABLE_READ_TYPE.LOCAL_XML || XMLSingleton.readType == TABLE_READ_TYPE.EDITOR)
		{
			TextAsset src = Resources.Load<TextAsset>(DATA_XML_PATH + DATA_NAME_DAYDUNGEONINFO);
			XmlDocument XmlDoc = new XmlDocument();
			XmlDoc.LoadXml(src.text);
			XmlElement root = XmlDoc.DocumentElement;
			foreach (XmlNode row in root.ChildNodes) 
			{
				DayDungeonInfoData data = new DayDungeonInfoData();

				data.Index = getInt(row, "Index");
				data.Grade = getInt(row, "Grade");
				data.MonMinLevel = getInt(row, "MonMinLevel");
				data.MonMaxLevel = getInt(row, "MonMaxLevel");
				data.RetryGemAmount = getInt(row, "RetryGemAmount");
				DayDungeonInfoList.Add(data);
			}
		}
		else
		{
			DayDungeonInfoList = this.oPacker.Unpack<List<DayDungeonInfoData>>(this.readMsgPackFromLocal(DATA_NAME_DAYDUNGEONINFO));
		}
		yield break;
	}

    public IEnumerator LoadProductionList()
    {
		if ( XMLSingleton.readType == TABLE_READ_TYPE.LOCAL_XML  || XMLSingleton.readType == TABLE_READ_TYPE.EDITOR)
		{
			TextAsset src = Resources.Load<TextAsset>(DATA_XML_PATH + DATA_NAME_PRODUCTION);
			XmlDocument XmlDoc = new XmlDocument();
			XmlDoc.LoadXml(src.text);
			XmlElement root = XmlDoc.DocumentElement;
			foreach (XmlNode row in root.ChildNodes)
			{
				ProductionData data = new ProductionData();
				data.RMT_Index = getShort(row, "RMT_Index");
				data.RMT_Name = getStr(row, "RMT_ItemName");
				data.RMT_GetItem = getInt (row, "RMT_GetItem");
				data.RMT_Kind = getShort (row, "RMT_GetItemKind");
				data.RMT_NeedMoney = getInt (row, "RMT_NeedMoney");
				data.RMT_NeedItem1 = getInt(row, "RMT_NeedItem1");
				data.RMT_NeedItem2 = getInt(row, "RMT_NeedItem2");
				data.RMT_NeedItem3 = getInt(row, "RMT_NeedItem3");
				data.RMT_NeedItemAmount1 = getByte(row, "RMT_NeedItemAmount1");
				data.RMT_NeedItemAmount2 = getByte(row, "RMT_NeedItemAmount2");
				data.RMT_NeedItemAmount3 = getByte(row, "RMT_NeedItemAmount3");
				ProductionList.Add(data);
			}
		}
		else
		{
			ProductionList = this.oPacker.Unpack<List<ProductionData>>(this.readMsgPackFromLocal(DATA_NAME_PRODUCTION));
		}
        yield break;
    }

	// 가챠
	public IEnumerator LoadGachaData()
	{
		if ( XMLSingleton.readType == TABLE_READ_TYPE.LOCAL_XML  || XMLSingleton.readType == TABLE_READ_TYPE.EDITOR)
		{
			TextAsset src = Resources.Load<TextAsset>(DATA_XML_PATH + DATA_NAME_GACHA);
			XmlDocument XmlDoc = new XmlDocument();
			XmlDoc.LoadXml(src.text);
			XmlElement root = XmlDoc.DocumentElement;
			foreach (XmlNode row in root.ChildNodes)
			{
				GaChaInfoData data = new GaChaInfoData();

				data.Index = getInt(row, "GT_Index");
				data.Category = getInt(row, "GT_Category");
				data.IconName = getStr(row, "GT_IconFile");
				data.Percentage = getFloat(row, "GT_Pribability");
				data.value = getInt(row, "GT_Value");

				GaChaDataList.Add(data);
			}
		}
		else
		{
			GaChaDataList = this.oPacker.Unpack<List<GaChaInfoData>>(this.readMsgPackFromLocal(DATA_NAME_GACHA));
		}

		yield break;
	}

	// 콤보스킬
	public IEnumerator LoadComboSkillData()
	{
		if ( XMLSingleton.readType == TABLE_READ_TYPE.LOCAL_XML  || XMLSingleton.readType == TABLE_READ_TYPE.EDITOR)
		{
			TextAsset src = Resources.Load<TextAsset>(DATA_XML_PATH + DATA_NAME_SKILLCOMBO);
			XmlDocument XmlDoc = new XmlDocument();
			XmlDoc.LoadXml(src.text);
			XmlElement root = XmlDoc.DocumentElement;
			foreach (XmlNode row in root.ChildNodes)
			{
				SkillComboData data = new SkillComboData();
				data.index = getInt(row,"LST_Index");
				data.group_1 = getByte(row, "LST_Pattern1");
				data.group_2 = getByte(row, "LST_Pattern2");
				data.group_3 = getByte(row, "LST_Pattern3");
				data.sk_use = getInt(row, "LST_UseSkillNum");

				SkillComboDataList.Add(data);
			}
		}
		else
		{
			SkillComboDataList = this.oPacker.Unpack<List<SkillComboData>>(this.readMsgPackFromLocal(DATA_NAME_SKILLCOMBO));
		}

		yield break;
	}

	// 스탯게이지
	public IEnumerator LoadStatGuageData()
	{
		if ( XMLSingleton.readType == TABLE_READ_TYPE.LOCAL_XML  || XMLSingleton.readType == TABLE_READ_TYPE.EDITOR)
		{
			TextAsset src = Resources.Load<TextAsset>(DATA_XML_PATH + DATA_NAME_STATGUAGE);
			XmlDocument XmlDoc = new XmlDocument();
			XmlDoc.LoadXml(src.text);
			XmlElement root = XmlDoc.DocumentElement;
			int beforeNext = 0;
			int beforeTotal = 0;
			// beforeTotal is the running sum of next over all earlier rows. For example, rows with
			// next values 10, 20 and 30 get beforeTotal 0, 10 and 30. This depends on XML row
			// order; the binary branch takes beforeTotal as packed.
			foreach (XmlNode row in root.ChildNodes)
			{
				StatGuageData data = new StatGuageData();

				data.level = getInt(row, "level");
				data.next = getInt(row, "next");
				data.upStat = getFloat(row, "upStat");

				beforeNext = data.next;

				data.beforeTotal = beforeTotal;
				beforeTotal += data.next;

				StatGuageDataList.Add(data);
			}
		}
		else
		{
			StatGuageDataList = this.oPacker.Unpack<List<StatGuageData>>(this.readMsgPackFromLocal(DATA_NAME_STATGUAGE));
		}

		yield break;
	}

	public IEnumerator LoadFeatherShopItemData()
	{
		if ( XMLSingleton.readType == TABLE_READ_TYPE.LOCAL_XML  || XMLSingleton.readType == TABLE_READ_TYPE.EDITOR)
		{
			TextAsset src = Resources.Load<TextAsset>(DATA_XML_PATH + DATA_NAME_FEATHERSHOP);
			XmlDocument XmlDoc = new XmlDocument();
			XmlDoc.LoadXml(src.text);
			XmlElement root = XmlDoc.DocumentElement;
			foreach (XmlNode row in root.ChildNodes)
			{
				// SHD_Index is 1-based in the table and is shifted to the zero-based
				// FEATHERSHOP_TYPE, so SHD_Index 1 becomes enum value 0. A missing index gives -1.
				FEATHERSHOP_TYPE curType = (FEATHERSHOP_TYPE)(getInt(row, "SHD_Index") - 1);
				
				// Expands each row into MAX_FEATHERSHOP_SLOT items, with slot i reading
				// SHD_BuyItem, SHD_BuyFET and SHD_Amount numbered i+1. Slots with missing columns
				// still produce an entry filled with zeros, so each shop type contributes exactly
				// that many entries, in slot order.
				for (int i = 0; i < Define.Define.MAX_FEATHERSHOP_SLOT; ++i)
				{
					FeatherShopItemData data = new FeatherShopItemData();
					string itemIdxField = Util.CombineString("SHD_BuyItem", (i + 1).ToString());
					string priceField = Util.CombineString("SHD_BuyFET", (i + 1).ToString());
					string amountField = Util.CombineString("SHD_Amount", (i + 1).ToString());

					data.type = curType;
					
					data.buyItem = getInt(row, itemIdxField);
					data.price = getInt(row, priceField);
					data.amount = getInt(row, amountField);

					FeatherShopItemList.Add(data);
				}
			}
		}
		else
		{
			FeatherShopItemList = this.oPacker.Unpack<List<FeatherShopItemData>>(this.readMsgPackFromLocal(DATA_NAME_FEATHERSHOP));
		}

		yield break;
	}

	//	MESSAGE LOADER HEADER
	private byte[] readMsgPackFromLocal(string fileName)
	{
		// Binary-mode source: CDNLoadManager supplies a TextAsset for the table name, and its raw
		// bytes go straight to the MsgPack unpacker. A null TextAsset makes t.bytes throw.
		TextAsset t = CDNLoadManager.LoadTableData(fileName);
		return t.bytes;
	}

	private IEnumerator getServerBinary(string key, refBytesClass refData)
	{
		WWWForm form = new WWWForm();
		int idx;

		// dicTableName maps each table name to its server table index. An unknown key logs the key
		// and ends the coroutine before any request is made.
		if (!XMLSingleton.dicTableName.TryGetValue(key, out idx)) {
			Debug.LogError("" + key);
			yield break;
		}

		form.AddField("table_index", idx);
		ResponseData r = new ResponseData();
		// responseCode is preset to 100 before the request, and the request is sent with
		// table_index as its only form field.
		r.responseCode = 100;
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.OTHER_GETDATATABLE, r, form, true));
		if (r.isOK) {
		}
	}

	private Stream convertBytesToStream(byte[] bytes)
	{
		return new MemoryStream(bytes);
	}
    /// <summary>
    /// Signature of the text lookup that getMixText calls with an index.
    /// </summary>
    private delegate TextInterface Delegate_getData(int in_index);

    /// <summary>
    /// Built by initSkillData in Awake; null until then.
    /// </summary>
    private Dictionary<SKILL_OPTION, List<SkillData.SK_TYPE>> m_dicSkillType;
	/// <summary>
	/// Maps each skill option to the SK_TYPE fields that scale with skill level. get_skill_LV_Calc
	/// scales a value only when its SK_TYPE is in the option's list. Options with an empty list
	/// (MOVESPEED_UP, MPD_DAMAGE, HALFTIME, ALLIMM) are never scaled, and options absent from the
	/// map come back unchanged too. Adding the same option twice would throw.
	/// </summary>
	private void initSkillData()
	{
		m_dicSkillType = new Dictionary<SKILL_OPTION, List<SkillData.SK_TYPE>>();
		m_dicSkillType.Add(SKILL_OPTION.HPDAMAGE, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.EFF_VAL});										//	HP_DAMAGE
		m_dicSkillType.Add(SKILL_OPTION.MPDAMAGE, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.EFF_VAL});										//	MP_DAMAGE
		m_dicSkillType.Add(SKILL_OPTION.HPHEAL, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.EFF_VAL});											//	HP_HEAL
		m_dicSkillType.Add(SKILL_OPTION.MPHEAL, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.EFF_VAL});											//	MP_HEAL
		m_dicSkillType.Add(SKILL_OPTION.STATEHEAL, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.EFF_VAL});										//	STATE_HEAL
		m_dicSkillType.Add(SKILL_OPTION.SUICIDE, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.EFF_VAL});											//	SUICIDE
		m_dicSkillType.Add(SKILL_OPTION.CHARGE, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.EFF_VAL});											//	HP_CHARGE
		m_dicSkillType.Add(SKILL_OPTION.PLUCK, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.AREA});												//	HP_DEL
		m_dicSkillType.Add(SKILL_OPTION.SUMMON, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.TIME});												//	SUMMON
		m_dicSkillType.Add(SKILL_OPTION.NANTA, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.EFF_VAL});											//	NANTA
		m_dicSkillType.Add(SKILL_OPTION.FATAL_INJURY, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.EFF_VAL});									//	FATAL_INJURY
		m_dicSkillType.Add(SKILL_OPTION.ATTUP, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.EFF_VAL});											//	UP_ATT
		m_dicSkillType.Add(SKILL_OPTION.DEFUP, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.EFF_VAL});											//	UP_DEF
		m_dicSkillType.Add(SKILL_OPTION.AGIUP, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.EFF_VAL});											//	UP_AGI
		m_dicSkillType.Add(SKILL_OPTION.ACCUP, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.EFF_VAL});											//	UP_ACC
		m_dicSkillType.Add(SKILL_OPTION.CRIUP, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.EFF_VAL});											//	UP_CRI
		m_dicSkillType.Add(SKILL_OPTION.MANA_ZERO, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.PASPROB});										//	MANA_ZERO
		m_dicSkillType.Add(SKILL_OPTION.NO_MORE_ENEMY, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.TIME});										//	NO_MORE_ENEMY
		m_dicSkillType.Add(SKILL_OPTION.DAMAGE_TO_HP, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.EFF_VAL});									//	DAMAGE_TO_HP
		m_dicSkillType.Add(SKILL_OPTION.DAMAGE_TO_MP, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.EFF_VAL});									//	DAMAGE_TO_MP
		m_dicSkillType.Add(SKILL_OPTION.HARM_REDUCTION, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.EFF_VAL});									//	HARM_REDUCTION
		m_dicSkillType.Add(SKILL_OPTION.ATTSPEED_UP, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.EFF_VAL});										//	ATTSPEED_UP
		m_dicSkillType.Add(SKILL_OPTION.MOVESPEED_UP, new List<SkillData.SK_TYPE>());																			//	MOVESPEED_UP
		m_dicSkillType.Add(SKILL_OPTION.HIDE, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.TIME});												//	HIDE
		m_dicSkillType.Add(SKILL_OPTION.COUNTERATT, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.EFF_VAL});										//	COUNTERATT
		m_dicSkillType.Add(SKILL_OPTION.POISON, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.EFF_VAL});											//	POISON
		m_dicSkillType.Add(SKILL_OPTION.BLEEDING, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.EFF_VAL});										//	BLEEDING
		m_dicSkillType.Add(SKILL_OPTION.MPD_DAMAGE, new List<SkillData.SK_TYPE>());																				//	MPD_DAMAGE
		m_dicSkillType.Add(SKILL_OPTION.HPD_HEAL, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.EFF_VAL});										//	HPD_HEAL
		m_dicSkillType.Add(SKILL_OPTION.MPD_HEAL, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.EFF_VAL});										//	MPD_HEAL
		m_dicSkillType.Add(SKILL_OPTION.ELECTRIC_SHOCK, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.EFF_VAL});									//	ELECTRIC_SHOCK
		m_dicSkillType.Add(SKILL_OPTION.STUN, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.TIME});												//	STUN
		m_dicSkillType.Add(SKILL_OPTION.DONTMOVE, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.TIME});											//	DONTMOVE
		m_dicSkillType.Add(SKILL_OPTION.SLEEP, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.TIME});												//	SLEEP
		m_dicSkillType.Add(SKILL_OPTION.FREEZE, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.TIME});												//	FREEZE
		m_dicSkillType.Add(SKILL_OPTION.SLOWLY, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.TIME});												//	SLOWLY
		m_dicSkillType.Add(SKILL_OPTION.BLIND, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.TIME});												//	BLIND
		m_dicSkillType.Add(SKILL_OPTION.HARDEN, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.TIME});												//	HARDEN
		m_dicSkillType.Add(SKILL_OPTION.FEAR, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.TIME});												//	FEAR
		m_dicSkillType.Add(SKILL_OPTION.TEMPTATION, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.TIME});											//	TEMPTATION
		m_dicSkillType.Add(SKILL_OPTION.NONHPHEAL, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.TIME});											//	NONHPHEAL
		m_dicSkillType.Add(SKILL_OPTION.NONMPHEAL, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.TIME});											//	NONMPHEAL
		m_dicSkillType.Add(SKILL_OPTION.PROVOKE, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.TIME});											//	PROVOKE
		m_dicSkillType.Add(SKILL_OPTION.ATTDOWN, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.TIME});											//	DOWN_ATT
		m_dicSkillType.Add(SKILL_OPTION.SILENCE, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.TIME});											//	SILENCE
		m_dicSkillType.Add(SKILL_OPTION.INSTANT_DEATH, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.TIME});										//	INSTANT_DEATH
		m_dicSkillType.Add(SKILL_OPTION.CRIDOWN, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.TIME});											//	DOWN_CRI
		m_dicSkillType.Add(SKILL_OPTION.DEFDOWN, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.TIME});											//	DOWN_DEF
		m_dicSkillType.Add(SKILL_OPTION.ATTSPEED_DOWN, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.TIME});										//	ATTSPEED_DOWN
		m_dicSkillType.Add(SKILL_OPTION.BUFF_DEL, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.EFF_VAL});										//	BUFF_DEL
		m_dicSkillType.Add(SKILL_OPTION.KNOCK_DOWN, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.TIME});											//	KNOCK_DOWN
		m_dicSkillType.Add(SKILL_OPTION.HALFTIME, new List<SkillData.SK_TYPE>());																				//	HALFTIME
		m_dicSkillType.Add(SKILL_OPTION.ALLIMM, new List<SkillData.SK_TYPE>());																					//	ALLIMM
		m_dicSkillType.Add(SKILL_OPTION.HPUP, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.EFF_VAL});												//	HPUP
		m_dicSkillType.Add(SKILL_OPTION.MPUP, new List<SkillData.SK_TYPE>(){SkillData.SK_TYPE.EFF_VAL});												//	MPUP
	}

	/// <summary>
	/// Per-option level formula. STATEHEAL adds the level (2 at level 3 gives 5). SUMMON grows 5%
	/// per level (10 at level 4 gives 12). ATTUP scales the part above 1 by 10% per level (1.2 at
	/// level 5 gives 1.3). HPUP adds (v-1)*0.1 per level (1.5 at level 2 gives 1.6). The default
	/// grows 10% per level (100 at level 3 gives 130). Level 0 returns the input for every option.
	/// </summary>
	public float get_skillCalcData(int in_LV, float in_Val, SKILL_OPTION in_opt)
	{
		float val = in_Val;
		switch (in_opt) {
		case SKILL_OPTION.STATEHEAL:
		case SKILL_OPTION.BUFF_DEL:
			val += in_LV;
			break;
		case SKILL_OPTION.SUMMON:
			val *= (1.0f + in_LV * 0.05f);
			break;
		case SKILL_OPTION.ATTDOWN:
		case SKILL_OPTION.ATTSPEED_UP:
			// Scales the distance from 1 by 10% per level. For example, 0.8 at level 5 becomes 1 -
			// 0.2 * 1.5 = 0.7, so higher levels push the value further from 1.
			val = 1 - (1 - in_Val) * (1.0f + in_LV * 0.1f);
			break;
		case SKILL_OPTION.ATTUP:
			val = 1 + (in_Val - 1) * (1.0f + in_LV * 0.1f);
			break;
		case SKILL_OPTION.INSTANT_DEATH:
		case SKILL_OPTION.ATTSPEED_DOWN:
			// Shrinks by 5% per level: 10 at level 4 gives 8. Level 20 gives 0, and any level
			// above 20 gives a negative value.
			val *= (1.0f - in_LV * 0.05f);
			break;
		case SKILL_OPTION.HPUP:
		case SKILL_OPTION.MPUP:
			val = in_Val + (in_Val - 1) * (in_LV * 0.1f);
			break;
		default:
			val *= (1.0f + in_LV * 0.1f);
			break;
		}

		return val;
	}

	/// <summary>
	/// Entry point for level scaling. in_val is returned unchanged unless m_dicSkillType lists
	/// in_type for in_opt. For example, STUN with TIME goes through the default 10%-per-level
	/// formula, while STUN with EFF_VAL is returned as is.
	/// </summary>
	public float get_skill_LV_Calc(SKILL_OPTION in_opt, float in_val, int in_lv, SkillData.SK_TYPE in_type)
	{
		float val = in_val;
		if (!m_dicSkillType.ContainsKey(in_opt)) {
			return val;
		} 
		bool ret = m_dicSkillType[in_opt].Exists(x => x == in_type);
		if(!ret) {
			return val;
		}
		val = get_skillCalcData(in_lv, val, in_opt);

		return val;
	}

	////////////////////////////////////////////////////////
	// FIND MONSTER LIST
	////////////////////////////////////////////////////////
	public MonsterData FindMonList( int Index )
	{
		// Linear scans like this one return the first match in list order, or null; each lookup by
		// table index costs a pass over the list.
		for(int i = 0;i < MT_List.Count;i++)
		{
			if(MT_List[i].MT_Index == Index)
			{
				return MT_List[i];
			}

		}

		return null;
	} 
	/// <summary>
	/// Matches on MT_Icon and returns the MT_Model of the first match, or null when nothing
	/// matches.
	/// </summary>
	public string FindMonName( string name )
	{
		for (int i = 0;i < MT_List.Count; i++)
		{
			if(MT_List[i].MT_Icon == name)
			{
				return MT_List[i].MT_Model;
			}
		}
		return null;
	}   

	/// <summary>
	/// Reverse lookup by model name. It returns 0 when no row matches, so a miss looks the same as
	/// a row whose MT_Index is 0.
	/// </summary>
	public int FindMonIndex( string Name )
	{
		for(int i = 0; i < MT_List.Count; ++i)
		{
			if(MT_List[i].MT_Model == Name)
			{
				return MT_List[i].MT_Index;	
			}
		}

		return 0;
	}
	////////////////////////////////////////////////////////
	// INIT MONSTER DATA
	////////////////////////////////////////////////////////
	public void InitMonsterData()
	{
		// Leaves an empty list in place, so the next DownloadXML call reloads the monster table
		// because its Count check sees 0.
		MT_List = new List<MonsterData>();
	}

	////////////////////////////////////////////////////////
	// FIND MONSTER REGEN LIST
	////////////////////////////////////////////////////////
	public StageData FindMonRegenList(short Index)
	{
		for(int i = 0;i < MRT_List.Count;i++)
		{
			if(MRT_List[i].MRT_Index == Index)
			{
				return MRT_List[i];
			}
		}
		return null;
	}    

	////////////////////////////////////////////////////////
	// FIND ROAMING LIST
	////////////////////////////////////////////////////////
	public RoamingData FindRoamingList(int DungeonIndex)
	{
		for(int i = 0;i < Roaming_List.Count;i++)
		{
			if(Roaming_List[i].roaming_Index == DungeonIndex)
			{
				return Roaming_List[i];
			}

		}
		return null;
	}    

	////////////////////////////////////////////////////////
	// FIND DUNGEONTRAP LIST
	////////////////////////////////////////////////////////
	public DungeonTrapData FindDungeonTrapList()
	{
		// Matches against Global.DungeonIndex rather than a parameter, so the result follows
		// whichever dungeon is current at call time.
		for(int i = 0;i < DTT_List.Count;i++)
		{
			if(DTT_List[i].DTT_Index == Global.DungeonIndex)
			{
				return DTT_List[i];
			}
		}
		return null;
	}
	////////////////////////////////////////////////////////
	// FIND BOSS MONSTER REGEN LIST
	////////////////////////////////////////////////////////
	public BossStageData FindBossRegenList(int Index)
	{
		for(int i = 0;i < BRT_List.Count;i++)
		{
			if(BRT_List[i].BRT_Index == Index)
			{
				return BRT_List[i];
			}
		}
		return null;
	}    

	////////////////////////////////////////////////////////
	// FIND ATTENDANCE DATA
	////////////////////////////////////////////////////////
	public AttenCheckData FindAttenList(int Index)
	{
		for (int i = 0;i < AttenList.Count;i++)
		{
			if (AttenList[i].Index == Index)
			{
				return AttenList[i];
			}
		}
		GameDebug.Log (string.Format("FindAttenDataList failed by id[{0}]", Index));
		return null;
	}

	////////////////////////////////////////////////////////
	// FIND EXP DATA
	////////////////////////////////////////////////////////
	public ExpData FindExpList(int targetLevel)
	{
		for (int i = 0; i < ExpDataList.Count; i++){
			// Matches on the level column, not on list position.
			if (ExpDataList[i].lv == targetLevel)
				return ExpDataList[i];
		}
		GameDebug.Log (string.Format("FindExpDataList failed by id[{0}]",targetLevel));
		return null;
	}

	/// <summary>
	/// Returns the first row whose NextExp is at least curExp. With thresholds 100, 250 and 500,
	/// curExp 250 gives the second row and 600 gives null after a log line.
	/// </summary>
	public ExpData FindLevelExp(int curExp)
	{
		for (int i = 0; i < ExpDataList.Count; i++){
			if (ExpDataList[i].NextExp >= curExp)
				return ExpDataList[i];
		}
		GameDebug.Log (string.Format("FindExpDataList failed by level[{0}]",curExp));
		return null;
	}

	////////////////////////////////////////////////////////
	// FIND ITEMBOX LIST
	////////////////////////////////////////////////////////
	public ItemData FindItemList(int Index)
	{
		if (!dic_ItemData.ContainsKey (Index)) {
			return null;
		}
		return dic_ItemData[Index];
	}

	////////////////////////////////////////////////////////
	// FIND JOB LIST
	////////////////////////////////////////////////////////
	public JobData FindJobList(int jobIndex)
	{
		if (!dic_jobData.ContainsKey (jobIndex)) {
			return null;
		}

		return dic_jobData [jobIndex];
	}
	public JobData FindJobData(int in_jobIndex, int in_strIndex)
	{
		// Job table indices pack a job number and a zero-based sub index into blocks of ten: job 2
		// with in_strIndex 3 gives (2-1)*10 + 4 = 14, and in_strIndex 0 to 9 spans 11 to 20 for
		// job 2.
		int jobTableIndex = (in_jobIndex - 1) * 10 + (in_strIndex + 1);
		return FindJobList(jobTableIndex);
	}


	/// <summary>
	/// Copies each job with the given voc into the static JD array in list order and always returns
	/// null, so callers read JD afterwards. Slots not written in this call keep their earlier
	/// contents, and a third match throws IndexOutOfRangeException because JD has two slots.
	/// </summary>
	public JobData FindJobVocList(int voc)
	{
		int j = 0;
		for(int i = 0; i < JobList.Count;i++)
		{
			if(JobList[i].voc == voc)
			{
				JD[j] = JobList[i];
				j++;
			}
		}

		return null;
	} 
	////////////////////////////////////////////////////////
	// FIND SKILL LIST
	////////////////////////////////////////////////////////
	public SkillData FindSkillList(int skillIndex)
	{
		for(int i = 0;i < SkillList.Count;i++)
		{
			if(SkillList[i].index == skillIndex)
			{
				return SkillList[i];
			}
		}

		return null;
	}

	////////////////////////////////////////////////////////
	// FIND PET LIST
	////////////////////////////////////////////////////////
	public PetData FindPetList(int PetIndex)
	{
		for(int i = 0;i < PetList.Count;i++)
		{
			if(PetList[i].Cre_Index == PetIndex)
			{
				return PetList[i];
			}
		}
		GameDebug.Log (string.Format("FindPetList index:{0} is null", PetIndex.ToString()));
		return null;
	} 

	public PetData FindPetName( string PetName )
	{
		for (int i = 0;i < PetList.Count; i++)
		{
			// Matches on the model name Cre_Model, not on Cre_Name, which ReplaceLocaleData
			// rewrites into localized text.
			if(PetList[i].Cre_Model == PetName)
			{
				return PetList[i];
			}
		}
		return null;
	}

	public LoadingTipData FindLoadingTipData(uint index)
	{
		foreach(LoadingTipData temp in LoadingTip_List)
		{
			if(temp.Tip_Index == index)
			{
				return temp;
			}
		}
		return null;
	}


	/// <summary>
	/// 맵 테이블 인덱스 기준 찾기
	/// </summary>
	public WorldMapData FindWorldMapData(int index)
	{
		foreach(WorldMapData i_o in WorldMap_List)
		{
			if(i_o.MLT_Index == index)
			{
				return i_o;
			}
		}
		return null;
	}

	/// <summary>
	/// Collects the group's maps into the static AllMapList, clearing it first, and always returns
	/// null. GetGroupListByGroup returns the same selection as a new list instead.
	/// </summary>
	public WorldMapData FindWorldMapGroup( int group )
	{
		AllMapList.Clear();

		foreach(WorldMapData i_o in WorldMap_List)
		{
			if(i_o.MLT_Group == group)
			{
				AllMapList.Add(i_o);
			}
		}

		return null;
	}

	/// <summary>
	/// 현재 맵 인덱스의 그룹 리스트를 반환
	/// </summary>
	public List<WorldMapData> GetGroupListByIndex(int mapIndex)
	{
		// Throws NullReferenceException when mapIndex is not in the table, because
		// FindWorldMapData then returns null.
		WorldMapData temp = this.FindWorldMapData(mapIndex);
		return GetGroupListByGroup(temp.MLT_Group);
	}

	/// <summary>
	/// 그룹 단위의 리스트를 반환
	/// </summary>
	public List<WorldMapData> GetGroupListByGroup(int mapGroup)
	{
		// Keeps WorldMap_List order, which GetNextDunIndex and IsGroupLastDungeon treat as the
		// order of dungeons within a group.
		List<WorldMapData> _list = new List<WorldMapData>();
		for(int i = 0; i < this.WorldMap_List.Count; i++)
		{
			if(this.WorldMap_List[i].MLT_Group == mapGroup)
			{
				_list.Add(WorldMap_List[i]);
			}
		}

		return _list;
	}

	/// <summary>
	/// 맵별 가장 큰 그룹번호 반환
	/// </summary>
	public int GetLastDunGroup(Define.MAP_KIND mapKind)
	{
		// Starts at 0, so a kind with no rows, or only groups of 0 or below, yields 0.
		int maxGroup = 0;

		for( int i = 0; i < this.WorldMap_List.Count; i++)
		{
			WorldMapData temp = this.WorldMap_List[i];
			if(temp.MLT_Kind.Equals((int)mapKind))
			{
				if(temp.MLT_Group > maxGroup)
				{
					maxGroup = temp.MLT_Group;
				}
			}
		}
		return maxGroup;
	}
	/// <summary>
	/// Finds curDunIndex in its group and returns the next map in that group. After the last map it
	/// moves to the first map of the following group. If that group has no maps, a map in group 26
	/// returns itself and any other returns 0. An index missing from its group list also returns 0.
	/// Example: with group maps [101, 102, 103], current 102 gives 103, and current 103 gives the
	/// first map of the next group.
	/// </summary>
	public int GetNextDunIndex(int curDunIndex)
	{
		int result = 0;

		List<WorldMapData> _list = GetGroupListByIndex(curDunIndex);
		for(int i = 0; i < _list.Count; i++)
		{
			if(curDunIndex == _list[i].MLT_Index)
			{
				if(i == _list.Count - 1) 
				{
					List<WorldMapData> allMapList;
					if(_list[i].MLT_Group == 24)
					{
						// Group 24 is followed by group 26 here, so group 25 is never picked as a
						// successor.
						allMapList = Singleton<XMLSingleton>.Instance.GetGroupListByGroup(_list[i].MLT_Group + 2);
					}
					else
					{
						allMapList = Singleton<XMLSingleton>.Instance.GetGroupListByGroup(_list[i].MLT_Group + 1);
					}

					if(allMapList.Count <= 0)
					{
						// Group 26 with no following group returns the current index, so its last
						// map points at itself.
						if(_list[i].MLT_Group==26)
						{
                            GameDebug.Log("NEXT :: " + curDunIndex);
							result = curDunIndex;
						}
						else
						{
                            GameDebug.Log("NEXT :: 0");
							result = 0;
						}

					}
					else
					{
                        GameDebug.Log("NEXT :: " + allMapList[0].MLT_Index);
						result = allMapList[0].MLT_Index;
					}
				}
				else
				{
					result = _list[i+1].MLT_Index;
				}
				break;
			}
		}

		return result;
	}

	/// <summary>
	/// 그룹 당 달린 던전중 맨 마지막 던전인지 확인한다.
	/// </summary>
	public bool IsGroupLastDungeon(int curDunIndex)
	{
		// True only when curDunIndex is the last entry of its group in table order. An unknown
		// index throws inside GetGroupListByIndex.
		List<WorldMapData> _list = GetGroupListByIndex(curDunIndex);

		if(_list.Count > 0)
		{
			if(_list[_list.Count-1].MLT_Index == curDunIndex)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Appends every BOSS-kind map to the static BossMapIndex and returns null. The list is not
	/// cleared first, so a second call adds the same maps again after the existing entries.
	/// </summary>
	public WorldMapData FindBossMapOpen()
	{
		foreach(WorldMapData i_o in WorldMap_List)
		{
			if(i_o.MLT_Kind == (short)Define.MAP_KIND.BOSS)
			{
				BossMapIndex.Add(i_o);
			}
		}
		return null;
	}

	/// <summary>
	/// Resets both counters, then records in NormalMapIndex, in table order, each DUNGEON map of
	/// the given group whose index is at most nowindex + 1. Example: group maps 4, 5, 6 and 7 with
	/// nowindex 5 store 4, 5 and 6 and set OpenMapCount to 3. The return value is always null.
	/// </summary>
	public WorldMapData FindWolrdMapOpen(short nowindex, int group)
	{
		OpenMapCount = 0;
		BossMapCount = 0;

		foreach(WorldMapData i_o in WorldMap_List)
		{
			//맵 종류가 일반필드이면
			if( i_o.MLT_Kind == (short)Define.MAP_KIND.DUNGEON)			
			{
				//던전 그룹별 검색
				if( i_o.MLT_Group == group)
				{
					//현위치 다음 맵까지 검색해서 저장한다.
					if(i_o.MLT_Index <= nowindex + 1)
					{
						//현재 열린 맵리스트에 추가해준다.
						NormalMapIndex[OpenMapCount] = i_o.MLT_Index;
						OpenMapCount++;
					}
				}
			}
		}
		return null;
	}

	public AchieveQuestData FindAchieveIndex( short Index )
	{
		for(int i = 0;i < AchieveList.Count;i++)
		{
			if(AchieveList[i].QuestIndex == Index)
			{
				return AchieveList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Two-step lookup: a dungeon map ID is first resolved to its alliance table row through
	/// dic_AW_DUN_NUM, and then that row is fetched; a miss at either step returns null.
	/// </summary>
	public AllianceMapData FindAllianceMapIndex( int Index )
	{
		if (!dic_AW_DUN_NUM.ContainsKey(Index)) {
			return null;
		}

		int tblIdx = dic_AW_DUN_NUM[Index];
		if (!dic_AllianceMap.ContainsKey(tblIdx)) {
			return null;
		}

		return dic_AllianceMap[tblIdx];
	}

	public List<DayDungeonData> FindDayDungeonDatasByDayGroup(int index)
	{
		List<DayDungeonData> list = new List<DayDungeonData>();
		foreach (DayDungeonData temp in DayDungeonList)
		{
			if (temp.DAY_GROUP == index)
				list.Add(temp);
		}
		return list;
	}

	public DayDungeonData FindDayDungeonData(int in_day_idx)
	{
		foreach (DayDungeonData temp in DayDungeonList)
		{
			if (temp.DAY_IDX == in_day_idx)
				return temp;
		}
		return null;
	}

	/// <summary>
	/// Returns the first row with that grade in table order, or null.
	/// </summary>
	public DayDungeonInfoData FindDayDungeonInfoDataByGrade(int in_grade)
	{
		foreach (DayDungeonInfoData temp in DayDungeonInfoList)
		{
			if (temp.Grade == in_grade)
				return temp;
		}
		return null;
	}

    public ProductionData FindProductionData(int Index)
    {
        for (int i = 0; i < ProductionList.Count; i++)
        {
            if (ProductionList[i].RMT_Index == Index)
            {
                return ProductionList[i];
            }
        }
        return null;
    }

	/// <summary>
	/// Builds a new list on each call, so callers can change it without touching GaChaDataList; the
	/// entries themselves are shared.
	/// </summary>
	public List<GaChaInfoData> FindGachaCategory( int Category )
	{
		List<GaChaInfoData> temp = new List<GaChaInfoData>(); 
		temp.Clear();

		for(int i = 0; i<GaChaDataList.Count;i++)
		{
			if( GaChaDataList[i].Category == Category)
			{
				temp.Add(GaChaDataList[i]);
			}
		}

		return temp;
	}

	public GaChaInfoData FindGachaData( int Index )
	{
		for(int i = 0; i < GaChaDataList.Count; i++)
		{
			if(GaChaDataList[i].Index == Index)
			{
				return GaChaDataList[i];
			}
		}
		return null;
	}

	//콤보 정보
	public SkillComboData FindSkillComboData( int Index )
	{
		for( int i = 0; i < SkillComboDataList.Count; i++ )
		{
			if( SkillComboDataList[i].index == Index )
			{
				return SkillComboDataList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Finds a combo by the skill it uses rather than by its own index; the first match in list
	/// order wins.
	/// </summary>
	public SkillComboData FindSkillComboDataBySkillID(int Index)
	{
		for(int i = 0; i < SkillComboDataList.Count; i++)
		{
			if(SkillComboDataList[i].sk_use == Index)
			{
				return SkillComboDataList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Maps a cumulative count to a gauge row. A count below the first row's next returns the first
	/// row. Otherwise it returns the first row whose total exceeds cnt, and the last row once cnt
	/// is past every total. The list must not be empty, because element 0 is read before any check.
	/// </summary>
	public StatGuageData FindStatGuageDataByCnt(int cnt)
	{
		if(cnt < StatGuageDataList[0].next) {
			return StatGuageDataList[0];
		}

		for(int i = 0; i < StatGuageDataList.Count; i++) {
			StatGuageData temp = StatGuageDataList[i];
			if(temp.total > cnt) {
				return temp;
			}
		}

		return StatGuageDataList[StatGuageDataList.Count -1];
	}

    public StatGuageData FindStatGuageDataByLevel(int level)
    {
        foreach (StatGuageData temp in StatGuageDataList)
        {
            if (level == temp.level)
            {
                return temp;
            }
        }
        return null;
    }

	/// <summary>
	/// Returns a new list in table order; FEATHERSHOP_TYPE comparison goes through Equals on the
	/// enum value.
	/// </summary>
	public List<FeatherShopItemData> FindFeatherShopItemList(FEATHERSHOP_TYPE type)
	{
		List<FeatherShopItemData> datas = new List<FeatherShopItemData>();
		for (int i = 0; i < FeatherShopItemList.Count; ++i)
		{
			if (FeatherShopItemList[i].type.Equals(type))
			{
				datas.Add(FeatherShopItemList[i]);
			}
		}

		return datas;
	}

	/// <summary>
	/// Fetches a text object through in_fn and uses its localized text as a format string for
	/// in_arrStr, e.g. "{0} of {1}" with ["3","5"] gives "3 of 5". A null text object gives an
	/// empty string. Fewer arguments than placeholders makes string.Format throw FormatException.
	/// </summary>
	private string getMixText(Delegate_getData in_fn, int in_index, string[] in_arrStr)
	{
		TextInterface curText = in_fn(in_index);
		if(curText != null)
		{
			string localeText = curText.getText();
			return string.Format(localeText, in_arrStr);									
		}
		return string.Empty;
	}

	/// <summary>
	/// This and every following obsolete method only log an error and return; none of them reads or
	/// changes any table.
	/// </summary>
	public void FindLevelforExp(int level)
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}

	public void FindNextLevel(int Level)
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}

	public void FindExpForLevel(uint Exp)
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}

	public void FindGarmunLvList(uint lvindex)
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}

	public void FindCharacterLvList(uint lvindex)
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}

	public void FindTipList(int tipIndex) 
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}

	public void ItemMakeCount()
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}

	public void FindProductionList(int Index)
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}

	public void FindStoreList(int index)
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}
 
	public void FindRewList(short Index)
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}

	public void FindRankRewardIndex(uint rankIndex)
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}

	public void FindBestCreatureIndex(int Index)
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}

	public void FindCollectIndex(int Index)
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}


    /// <summary>
    /// 로컬에서 테이블 파일 불러오기
    /// </summary>
    public IEnumerator DownloadXML(DelegateFunc_default in_func = null) {
		// Loads every table in a fixed order and skips any whose collection already holds data, so
		// a later run fills only tables that are still empty. After each table, sw and the entry
		// count go to InGameFunc.diffTime. swAll times the whole run, and in_func is invoked once
		// every table has been attempted.
		GameUtils.GameDebug.Log ("DownloadXML READ Type : " + XMLSingleton.readType);
		Stopwatch sw = new Stopwatch ();
		sw.Start ();
		Stopwatch swAll = new Stopwatch ();
		swAll.Start ();
		if (AttenList.Count == 0)
        {
			yield return StartCoroutine(this.LoadAttenData());
		}
		InGameFunc.diffTime (sw, "LoadAttenData : " + AttenList.Count);
		if (ExpDataList.Count == 0)
		{
			yield return StartCoroutine(this.LoadExpData());
		}
		InGameFunc.diffTime (sw, "LoadExpData : " + ExpDataList.Count);
		// Production must load before items, because LoadItemData calls getMakeItemCheck against
		// ProductionList.
		if (ProductionList.Count == 0)
        {
            yield return StartCoroutine(this.LoadProductionList());
        }
		InGameFunc.diffTime (sw, "LoadProductionData : " + ProductionList.Count);
		if (JobList.Count == 0)
        {
            yield return StartCoroutine(this.LoadJobData());
        }
		InGameFunc.diffTime (sw, "LoadJobData : " + JobList.Count);
		if (this.dic_ItemData.Count == 0)
		{
			yield return StartCoroutine(this.LoadItemData());
		}
		InGameFunc.diffTime (sw, "LoadItemData : " + dic_ItemData.Count);
        if (LoadingTip_List.Count == 0)
        {
            yield return StartCoroutine(this.LoadLoadingTipList());
        }
		InGameFunc.diffTime (sw, "LoadLoadingTipList : " + LoadingTip_List.Count);
		if (PetList.Count == 0)
        {
            yield return StartCoroutine(this.LoadPetData());
        }
		InGameFunc.diffTime (sw, "LoadPetData : " + PetList.Count);

		if (SkillList.Count == 0)
        {
			yield return StartCoroutine(this.LoadSkillData());
		}
		InGameFunc.diffTime (sw, "LoadSkillData : " + SkillList.Count);
		if (WorldMap_List.Count == 0)
        {
			yield return StartCoroutine(this.LoadWorldMapList());
		}
		InGameFunc.diffTime (sw, "LoadWorldMapList : " + WorldMap_List.Count);
		if (MT_List.Count == 0)
        {
			yield return StartCoroutine(this.LoadMonsterList());
		}
		InGameFunc.diffTime (sw, "LoadMonsterList : " + MT_List.Count);
		if (Roaming_List.Count == 0)
        {
			yield return StartCoroutine(this.LoadRoamingList());
		}
		InGameFunc.diffTime (sw, "LoadRoamingList : " + Roaming_List.Count);
		if (DTT_List.Count == 0)
		{
			yield return StartCoroutine(this.LoadDTTList());
		}
		InGameFunc.diffTime (sw, "LoadDTTList : " + DTT_List.Count);
		if (MRT_List.Count == 0)
        {
			yield return StartCoroutine(this.LoadMonRegenList());
		}
		InGameFunc.diffTime (sw, "LoadMonRegenList : " + MRT_List.Count);
		if (BRT_List.Count == 0)
        {
			yield return StartCoroutine(this.LoadBossRegenList());
		}
		InGameFunc.diffTime (sw, "LoadBossRegenList : " + BRT_List.Count);
        // When the alliance-map resource is missing, the count stays 0, so this table is attempted
        // again on every call.
        if (dic_AllianceMap.Count == 0)
        {
            yield return StartCoroutine(this.LoadAllianceMapList());
        }
		InGameFunc.diffTime (sw, "LoadAllianceMapList : " + dic_AllianceMap.Count);
        if (dic_NewTutorial.Count == 0)
        {
            yield return StartCoroutine(this.loadNewTTData());
        }
		InGameFunc.diffTime (sw, "NewTutorialList : " + dic_NewTutorial.Count);
        if (dic_NewTutorialRew.Count == 0)
        {
            yield return StartCoroutine(this.loadNewTTRewData());
        }
		InGameFunc.diffTime (sw, "dic_NewTutorialRew : " + dic_NewTutorialRew.Count);
		if (AchieveList.Count == 0)
        {
			yield return StartCoroutine(this.LoadAchieveQuestList());
		}
		InGameFunc.diffTime (sw, "LoadAchieveQuestList : " + AchieveList.Count);
		if (DayDungeonList.Count == 0)
        {
			yield return StartCoroutine(this.LoadDayDungeonList());
		}
		InGameFunc.diffTime (sw, "LoadDayDungeonList : " + DayDungeonList.Count);
		if (DayDungeonInfoList.Count == 0)
		{
			yield return StartCoroutine(this.LoadDayDungeonInfoList());
		}
		InGameFunc.diffTime (sw, "LoadDayDungeonInfoList : " + DayDungeonInfoList.Count);
		if (GaChaDataList.Count == 0)
		{
			yield return StartCoroutine(this.LoadGachaData());
		}
		InGameFunc.diffTime (sw, "LoadGachaList : " + GaChaDataList.Count);
		if (SkillComboDataList.Count == 0)
		{
			yield return StartCoroutine(this.LoadComboSkillData());
		}
		InGameFunc.diffTime (sw, "LoadDayDungeonInfoList : " + SkillComboDataList.Count);
		if (StatGuageDataList.Count == 0)
		{
			yield return StartCoroutine(this.LoadStatGuageData());
		}
		InGameFunc.diffTime(sw, "LoadStatGuageDataList : " + StatGuageDataList.Count);
		if (FeatherShopItemList.Count == 0)
		{
			yield return StartCoroutine(this.LoadFeatherShopItemData());
		}
		InGameFunc.diffTime (sw, "LoadFeatherShopItemData : " + this.FeatherShopItemList.Count);

		swAll.Stop ();
		GameDebug.Log (name + ".finish Load XML : " + swAll.ElapsedMilliseconds + "ms");
		if(in_func != null) {
			in_func.Invoke();
		}
	}

	/// <summary>
	/// Replaces text keys with localized strings in place on the loaded objects. It must run after
	/// the tables load and only once: a second run would pass already translated text to
	/// GetTextValue as if it were a key.
	/// </summary>
	public IEnumerator ReplaceLocaleData()
	{
		LanguageManager inst = LanguageManager.Instance;

		foreach( KeyValuePair<int, ItemData> item in dic_ItemData )
		{
			item.Value.name = inst.GetTextValue(item.Value.name);
			item.Value.tipMsg = inst.GetTextValue(item.Value.tipMsg);
		}

		foreach( ProductionData item in ProductionList )
		{
			item.RMT_Name = inst.GetTextValue(item.RMT_Name);
		}
		
		foreach( JobData item in JobList )
		{
			item.name = inst.GetTextValue(item.name);
			item.msg = inst.GetTextValue(item.msg);
		}
		
		foreach( MonsterData item in MT_List )
		{
			item.MT_Name = inst.GetTextValue(item.MT_Name);
		}

		foreach( PetData item in PetList )
		{
			item.Cre_Name = inst.GetTextValue(item.Cre_Name);
		}

		foreach( AchieveQuestData item in AchieveList )
		{
			item.QuestName = inst.GetTextValue(item.QuestName);
			item.QuestText = inst.GetTextValue(item.QuestText);
		}
		
		foreach( WorldMapData item in WorldMap_List )
		{
			item.MLT_Title = inst.GetTextValue(item.MLT_Title);
			item.MLT_Name = inst.GetTextValue(item.MLT_Name);
		}

		string textholder = string.Empty;

		foreach( SkillData item in SkillList )
		{
			item.name = inst.GetTextValue(item.name);
			item.ST_TipMsg = inst.GetTextValue(item.ST_TipMsg);
			item.BattleMessage = inst.GetTextValue(item.BattleMessage);

			// The localized ST_TipMsg serves as a format string, and each ST_En{n}Msg holds
			// slash-separated arguments. A tip of "Heal {0} for {1}s" with ST_En0Msg "50/3"
			// becomes "Heal 50 for 3s". A null or empty tip turns all six messages into empty
			// strings.
			textholder = item.ST_TipMsg;
			if(string.IsNullOrEmpty(textholder))
				textholder = string.Empty;
			item.ST_En0Msg = string.Format(textholder, item.ST_En0Msg.Split('/'));
			item.ST_En1Msg = string.Format(textholder, item.ST_En1Msg.Split('/'));
			item.ST_En2Msg = string.Format(textholder, item.ST_En2Msg.Split('/'));
			item.ST_En3Msg = string.Format(textholder, item.ST_En3Msg.Split('/'));
			item.ST_En4Msg = string.Format(textholder, item.ST_En4Msg.Split('/'));
			item.ST_En5Msg = string.Format(textholder, item.ST_En5Msg.Split('/'));
		}

		foreach (KeyValuePair<uint, newTutorialData> kv in dic_NewTutorial)
		{
			kv.Value.message = inst.GetTextValue(kv.Value.message);
		}

		yield break;
	}

	/// <summary>
	/// node[name] returns the first child element with that name. A missing one gives an empty
	/// string, so string fields read from XML are never null.
	/// </summary>
	static string getStr(XmlNode node, string name)
	{
		if (node[name] == null)
			return string.Empty;
		return node[name].InnerText;
	}

	/// <summary>
	/// A missing element and unparsable text both give 0 without any log, so a misspelled column
	/// name reads as 0.
	/// </summary>
	static int getInt(XmlNode node, string name)
	{
		XmlElement curElem = node[name];
		if (curElem == null)
		{
			return 0;
		}
		int outInt = 0;
		if(!int.TryParse(curElem.InnerText, out outInt))
		{
			return 0;
		}

		return outInt;
	}

	/// <summary>
	/// A missing element gives 0, but uint.Parse throws on empty, negative or non-numeric text,
	/// unlike the TryParse-based helpers.
	/// </summary>
	static uint getUInt(XmlNode node, string name)
	{
		XmlElement curElem = node[name];
		return curElem == null ? 0 : uint.Parse(node[name].InnerText);
	}	

	/// <summary>
	/// float.TryParse here follows the current culture's number format; a failed parse or a missing
	/// element gives 0.
	/// </summary>
	static float getFloat(XmlNode node, string name)
	{
		XmlElement curElem = node[name];
		if (curElem == null)
		{
			return 0;
		}
		float outFloat = 0;
		if(!float.TryParse(curElem.InnerText, out outFloat))
		{
			return 0;
		}
		
		return outFloat;
	}

	/// <summary>
	/// Out-of-range numbers fail TryParse and give 0; for example, "40000" does not fit a short.
	/// </summary>
	static short getShort(XmlNode node, string name)
	{
		XmlElement curElem = node[name];
		if (curElem == null)
			return 0;

		short curShort;
		if (!short.TryParse(node[name].InnerText,out curShort))
			curShort = 0;
		return curShort;
	}

	/// <summary>
	/// Accepts 0 to 255; "300" or "-1" gives 0.
	/// </summary>
	static byte getByte(XmlNode node, string name)
	{
		XmlElement curElem = node[name];
		if (curElem == null)
			return 0;
		byte curByte;
		if (!byte.TryParse(node[name].InnerText, out curByte))
			curByte = 0;
		return curByte;
	}
    /// <summary>
    /// Completion callback type for DownloadXML.
    /// </summary>
    public delegate void DelegateFunc_default();
}
