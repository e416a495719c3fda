/*
 * A Unity singleton that, on its first Init, creates and initializes the version, atlas, player,
 * enemy and hot-time data, and keeps itself alive across scene loads. It starts a coroutine that
 * reschedules itself every 0.1 s. While the loaded level has the name checked in UpdateTimer, each
 * tick regenerates energy and group keys from elapsed real time and writes the results into
 * m_playerData. LoadPlayerData starts several network coroutines side by side to fill
 * m_playerData. LoadAtlasData fills m_atlasData's UIAtlas references, either from instantiated
 * prefabs or straight from Resources.
 */
using System;
using System.Collections;
using UnityEngine;
using SmartLocalization;

/// <summary>
/// 전체 데이터 관리 Script
/// 서버에 없는 데이터 등...
/// </summary>
public class WorldData : Singleton<WorldData> {
	//Data Scriptable
	public VersionData m_versionData;
    public AtlasData m_atlasData;
	public PlayerData m_playerData;
    public PlayerData m_enemyData;
	public HotTimeData m_hotTimeData;

	public GameObject obj_weapon;
	public GameObject obj_dress;
	public GameObject obj_ability;
	public GameObject obj_etc;
    public GameObject obj_creature;

    /// <summary>
    /// Interval in seconds between UpdateTimer runs.
    /// </summary>
    const float TIMER_DELAY = 0.1f;

    public override void Init() {
        // ms_bInit makes later Init calls do nothing, so the data objects are built only once.
        // They are created before the timer starts because CheckEnergy and CheckGroupKey read
        // m_playerData on every tick.
        if (ms_bInit == false) {
            //Atlas를 생성만 해준다.
            m_versionData = new VersionData();
		    m_versionData.Init();

			m_atlasData = new AtlasData();
			m_atlasData.Init();


			m_playerData = new PlayerData();
			m_playerData.Init();

            m_enemyData = new PlayerData();
            m_enemyData.Init();

			m_hotTimeData = new HotTimeData();
			m_hotTimeData.Init();

            // Keeps this object, with its data and running coroutines, across scene loads.
            DontDestroyOnLoad(gameObject);

            StartCoroutine("UpdateTimer", TIMER_DELAY);

            ms_bInit = true;
        }
	}

    IEnumerator UpdateTimer(float delay) {
        // Each run waits once, does its checks, then starts a fresh copy of itself by name. The
        // chain therefore repeats every TIMER_DELAY seconds for as long as this object exists.
        yield return new WaitForSeconds(delay);

        // Regeneration advances only while this level is loaded; elsewhere the clocks are neither
        // started nor cleared.
        if (Application.loadedLevelName.Equals("POPOVillage")) {
            CheckEnergy();
            CheckGroupKey();
        }

        StartCoroutine("UpdateTimer", TIMER_DELAY);
    }

    //하트 정보 확인
    void CheckEnergy() {
        // At or above the cap, the clock is stopped by setting it to 0, so the next drop below the
        // cap starts a full cycle.
        if (m_playerData.Energy >= m_playerData.MaxEnergy) {
            if (m_playerData.NextEnergyCheckTime > 0f) {
                m_playerData.NextEnergyCheckTime = 0f;
            }
            return;
        }

        if (m_playerData.Energy < m_playerData.MaxEnergy) {
            // A value of zero or less means no cycle is running. This tick only starts a cycle
            // whose first point is due 300 s from now.
            if (m_playerData.NextEnergyCheckTime <= 0f) {
                m_playerData.NextEnergyCheckTime = Time.realtimeSinceStartup + WORLD_DEFINE.ENERGY_REGEN_DELAY;
            }
            else {
                // Time.realtimeSinceStartup keeps regeneration on real time, so it is not slowed
                // by Time.timeScale.
                float curTime = Time.realtimeSinceStartup;
                if (curTime >= m_playerData.NextEnergyCheckTime) {
                    // Overdue ticks are paid in one go. With a check time of 1000, a delay of 100
                    // and curTime 1250, gap is 250 and value is 2 + 1 = 3, for the points due at
                    // 1000, 1100 and 1200.
                    float gap = curTime - m_playerData.NextEnergyCheckTime;
                    int value = ((int)(gap / WORLD_DEFINE.ENERGY_REGEN_DELAY)) + 1; //몫

                    // Clamped to MaxEnergy, so a large gap cannot push Energy above the cap. The
                    // next tick then clears the clock.
                    m_playerData.Energy += value;
                    if (m_playerData.Energy > m_playerData.MaxEnergy) {
                        m_playerData.Energy = m_playerData.MaxEnergy;
                    }
                    // The next due time keeps the original phase rather than restarting from now.
                    // In that example, 1250 + 100 - 50 gives 1300.
                    m_playerData.NextEnergyCheckTime = curTime + WORLD_DEFINE.ENERGY_REGEN_DELAY - gap % WORLD_DEFINE.ENERGY_REGEN_DELAY;

                }
            }
        }
    }

    //그룹키 정보 확인
    void CheckGroupKey() {
        // Uses the same scheme as CheckEnergy, but the cap is the constant MAX_GROUPKEY_COUNT
        // instead of a per-player value.
        if (m_playerData.GroupKey >= WORLD_DEFINE.MAX_GROUPKEY_COUNT) {
            if (m_playerData.NextGroupKeyCheckTime > 0f) {
                m_playerData.NextGroupKeyCheckTime = 0f;
            }
            return;
        }

        if (m_playerData.GroupKey < WORLD_DEFINE.MAX_GROUPKEY_COUNT) {
            if (m_playerData.NextGroupKeyCheckTime <= 0f) {
                m_playerData.NextGroupKeyCheckTime = Time.realtimeSinceStartup + WORLD_DEFINE.GROUPKEY_REGEN_DELAY;
            }
            else {
                float curTime = Time.realtimeSinceStartup;
                if (curTime >= m_playerData.NextGroupKeyCheckTime) {
                    float gap = curTime - m_playerData.NextGroupKeyCheckTime;
                    // A gap of three full delays plus a fraction credits 3 + 1 = 4 keys, clamped
                    // to the cap below.
                    int value = ((int)(gap / WORLD_DEFINE.GROUPKEY_REGEN_DELAY)) + 1; //몫

                    m_playerData.GroupKey += value;
                    if (m_playerData.GroupKey > WORLD_DEFINE.MAX_GROUPKEY_COUNT) {
                        m_playerData.GroupKey = WORLD_DEFINE.MAX_GROUPKEY_COUNT;
                    }
                    m_playerData.NextGroupKeyCheckTime = curTime + WORLD_DEFINE.GROUPKEY_REGEN_DELAY - gap % WORLD_DEFINE.GROUPKEY_REGEN_DELAY;

                }
            }
        }
    }

    #region 게임 데이터 로드
    public void LoadPlayerData() {
        // These coroutines are started without waiting, so the requests run side by side and their
        // Set calls land in whatever order the responses arrive.
        StartCoroutine(LoadInvenItemData(m_playerData));

        StartCoroutine(LoadCreatureData(m_playerData));

        // Decks 1, 2 and 3 are each fetched with their own request.
        for (int i = 1; i <= 3; i++) {
            StartCoroutine(LoadDeckData(m_playerData, i));
        }
        StartCoroutine(LoadJobData(m_playerData));
        StartCoroutine(LoadCollectData(m_playerData));

        // These SetXMLData calls run right away, before any of the started requests has answered.
        m_playerData.m_addStatGuageData.SetXMLData();
        m_playerData.m_comboSkillData.SetXMLData();

        m_enemyData.m_addStatGuageData.SetXMLData();
        m_enemyData.m_comboSkillData.SetXMLData();
    }

    /// <summary>
    /// 팻 정보를 가져온다.
    /// </summary>
    public IEnumerator LoadCreatureData (PlayerData playerData) {
        ResponseData r = new ResponseData();
        // Waits for the request to finish, then hands the whole response to the pet inventory.
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.DECK_SHOWMYPETINFO, r));
        playerData.m_petInvenData.SetCreatureData(r);
    }
    /// <summary>
    /// DECK 정보를 가져온다.
    /// </summary>
    public IEnumerator LoadDeckData(PlayerData playerData, int deckNum) {
        WWWForm form = new WWWForm();
        // The deck number goes in the form field deck_no, so one URL serves all three decks.
        form.AddField("deck_no", deckNum);

        ResponseData r = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.DECK_GETDECKSTAT, r, form));

        playerData.m_deckData.SetDeckData(deckNum, r);

        //마지막 덱 로드 시점
        if (deckNum.Equals(3)) {
            // Only the response for deck 3 triggers the UI reload and fills the stat gauge from
            // that response's node; decks 1 and 2 only store their data.
            if (null != EventMainUI.em) {
                EventMainUI.em.LoadPoPoMon();
            }
            m_playerData.m_addStatGuageData.SetCurGuageData(r.node);
        }
    }

    /// <summary>
    /// 가방 아이템 정보
    /// </summary>
    public IEnumerator LoadInvenItemData(PlayerData playerData) {
        ResponseData r = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.ITEM_SHOWMYINVENTORY, r));
        playerData.m_itemInvenData.SetInvenItemData(r);
    }

    /// <summary>
    /// 보유 직업 정보
    /// </summary>
    public IEnumerator LoadJobData(PlayerData playerData) {
        ResponseData r = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.JOB_JOBINFO, r));
        playerData.m_charData.SetJobData(r);
    }

    /// <summary>
    /// 퍼 도감 정보
    /// </summary>
    public IEnumerator LoadCollectData(PlayerData playerData) {
        ResponseData r = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.PET_RESEARCHPETCOLLECTION, r));
        playerData.m_petCollectData.SetCollectData(r);
    }
    #endregion

    #region 게임 리소스 로드
    #region Atlas
    /// <summary>
    /// Atlas는 시작 시점에 한번 받아오기
    /// </summary>
    public void LoadAtlasData()
    {
        // The flag picks the source. When true, each prefab returned by CDNLoadManager is
        // instantiated; when false, the components are read straight from prefabs under
        // Resources/Atlas without creating objects. Either way m_atlasData must already exist, so
        // Init has to run first.
        if (DunCallSample._VerCDN)
        {
            obj_weapon = Instantiate(CDNLoadManager.LoadFromAtlas("at_Item_WEAPON")) as GameObject;
            // Instantiate names each copy with a "(Clone)" suffix, so the name is reset to the
            // atlas name just after the NotDestroyGameobject component is added.
            obj_weapon.AddComponent<NotDestroyGameobject>();
            obj_weapon.name = "at_Item_WEAPON";
            obj_dress = Instantiate(CDNLoadManager.LoadFromAtlas("at_Item_DRESS")) as GameObject;
            obj_dress.AddComponent<NotDestroyGameobject>();
            obj_dress.name = "at_Item_DRESS";
            obj_ability = Instantiate(CDNLoadManager.LoadFromAtlas("at_Item_ABILITY")) as GameObject;
            obj_ability.AddComponent<NotDestroyGameobject>();
            obj_ability.name = "at_Item_ABILITY";
            obj_etc = Instantiate(CDNLoadManager.LoadFromAtlas("at_Item_ETC")) as GameObject;
            obj_etc.AddComponent<NotDestroyGameobject>();
            obj_etc.name = "at_Item_ETC";
            obj_creature = Instantiate(CDNLoadManager.LoadFromAtlas("At_Pet")) as GameObject;
            obj_creature.AddComponent<NotDestroyGameobject>();
            obj_creature.name = "At_Pet";
            // These references point at the instantiated copies, not at the loaded prefabs.
            WorldData.Instance.m_atlasData.ATLAS_WEAPON = obj_weapon.GetComponent<UIAtlas>();
            WorldData.Instance.m_atlasData.ATLAS_DRESS = obj_dress.GetComponent<UIAtlas>();
            WorldData.Instance.m_atlasData.ATLAS_ABILITY = obj_ability.GetComponent<UIAtlas>();
            WorldData.Instance.m_atlasData.ATLAS_ETC = obj_etc.GetComponent<UIAtlas>();
            WorldData.Instance.m_atlasData.ATLAS_CREATURE = obj_creature.GetComponent<UIAtlas>();
        }
        else {

            GameObject aff_UI;

            // Each path must exist under a Resources folder; otherwise Resources.Load gives null
            // and the GetComponent call throws.
            aff_UI = Resources.Load("Atlas/at_Item_WEAPON") as GameObject;
            WorldData.Instance.m_atlasData.ATLAS_WEAPON = aff_UI.GetComponent<UIAtlas>();

            aff_UI = Resources.Load("Atlas/at_Item_DRESS") as GameObject;
            WorldData.Instance.m_atlasData.ATLAS_DRESS = aff_UI.GetComponent<UIAtlas>();

            aff_UI = Resources.Load("Atlas/at_Item_ABILITY") as GameObject;
            WorldData.Instance.m_atlasData.ATLAS_ABILITY = aff_UI.GetComponent<UIAtlas>();

            aff_UI = Resources.Load("Atlas/at_Item_ETC") as GameObject;
            WorldData.Instance.m_atlasData.ATLAS_ETC = aff_UI.GetComponent<UIAtlas>();

            aff_UI = Resources.Load("Atlas/At_Pet") as GameObject;
            WorldData.Instance.m_atlasData.ATLAS_CREATURE = aff_UI.GetComponent<UIAtlas>();

        }
    }

    #endregion
    #endregion
}
