/*
 * Runs a staged monster wave sequence against one shared stopwatch. init looks up the map record,
 * builds a localized title and gives the monster loader a start callback. When the loader fires
 * it, loadMon spawns the current stage's group and a 300-second stopwatch begins. timer
 * re-schedules itself every half second to push the formatted time to a listener. die_Mon counts
 * down kills: a stage clear advances the stage and pauses the stopwatch, the last clear stops it,
 * and the next loadMon resumes it. Start creates the stopwatch, so it must run before the loader
 * calls back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AllianceWar : MonoBehaviour 
{
    /// <summary>
    /// Receives the stage title that loadMon builds from the map name and the one-based stage
    /// number.
    /// </summary>
    public delegate void DF_Callback_MapLoad(string in_mapName);
    /// <summary>
    /// Receives the formatted stopwatch time on every timer pass, and an empty string once the
    /// stopwatch has timed out.
    /// </summary>
    public delegate void DF_Callback_TimeChange(string in_time = "");
    
    /// <summary>
    /// Holds one intro prefab per zero-based stage index; stages past the end of the array show no
    /// intro and leave the blind hidden.
    /// </summary>
    public GameObject[] arr_stageUI;
    
    private DF_Callback_MapLoad m_func_MapLoad = null;
    private DF_Callback_TimeChange m_func_timeChange = null;

    private GameObject DG_Blind;

    /// <summary>
    /// Shared by monLoadStartCallBack, loadMon, timer and die_Mon; it stays null until Start runs.
    /// </summary>
    private StopwatchTimer m_aw_Timer = null;
	
	private AW_MonsterLoad m_awMonLoad = null;
	/// <summary>
	/// True only during loadMon's start delay; read through isStageWait.
	/// </summary>
	private bool m_b_awStageWait = false;

	private int m_mapIndex = 0;
	/// <summary>
	/// Non-summoned monsters still alive in the current stage; set from startGroup and decremented
	/// by die_Mon.
	/// </summary>
	private int m_iLoadCount = 0;
	/// <summary>
	/// Zero-based stage index, used both for the loader group and for arr_stageUI.
	/// </summary>
	private int m_iNowStage = 0;
	private int m_iMaxStage = 0;
    /// <summary>
    /// monLoadStartCallBack converts this to seconds: 60 × 5 gives a 300-second stopwatch.
    /// </summary>
    private float m_fStageLimitMinute = 5f;
	private float m_startWaitTime = 2f;

	private string m_strMapName = string.Empty;
	
	public void init(GameObject in_monLoad, int in_mapIndex, 
	                 DF_Callback_MapLoad in_func_mapLoad, 
	                 DF_Callback_TimeChange in_func_timeChange,
	                 GameObject in_blind,
                     int in_level)
	{
		m_awMonLoad = in_monLoad.GetComponent<AW_MonsterLoad>();

		m_mapIndex = in_mapIndex;
		m_func_MapLoad = in_func_mapLoad;
        m_func_timeChange = in_func_timeChange;

        // With no map record, the title, stage count and loader setup are all skipped, so the
        // start callback never arrives and no stage begins.
        AllianceMapData mapData = Singleton<XMLSingleton>.Instance.FindAllianceMapIndex(m_mapIndex);
        if (null != mapData)
        {
            // 해당 관문의 level
            int mapLevelData = mapData.get_tblLV(in_level);

            string mapLevelStr = string.Empty;
            // Any level other than 0, 1 or 2 leaves the difficulty text empty in the title.
            switch (in_level)
            {
                case 0 :
                    mapLevelStr = SmartLocalization.LanguageManager.Instance.GetTextValue("Txt_Easy");
                    break;
                case 1 :
                    mapLevelStr = SmartLocalization.LanguageManager.Instance.GetTextValue("Txt_Normal");
                    break;
                case 2:
                    mapLevelStr = SmartLocalization.LanguageManager.Instance.GetTextValue("Txt_Hard");
                    break;
            }
            
            m_strMapName = string.Format(
                SmartLocalization.LanguageManager.Instance.GetTextValue("code.493"),
                mapData.AMIT_Index,
                mapLevelStr);
            
            // 총 스테이지 갯수
            m_iMaxStage = mapData.AMIT_Stage;

            // The loader is handed monLoadStartCallBack, which starts the first stage and the
            // stopwatch.
            m_awMonLoad.AW_MonsterLoad_init(mapData, monLoadStartCallBack, mapLevelData);
        }

		DG_Blind = in_blind;
	}
	
	/// <summary>
	/// Starts the stage at m_iNowStage and waits out the start delay. For later stages the
	/// stopwatch was paused by die_Mon, and the timer chain ended while it was paused. So after the
	/// delay it is resumed and a new timer chain is started. On the first stage the stopwatch is
	/// already running and is left alone.
	/// </summary>
	public IEnumerator loadMon()
	{
        //소환개체 수
        m_iLoadCount = m_awMonLoad.startGroup(m_iNowStage);

        // 텍스트 출력
        int printStage = m_iNowStage + 1;
        
        // For example, m_iNowStage 2 is shown as stage 3.
        string mapName = m_strMapName + "(" + Define.Define.str_AW_STAGE + printStage.ToString() + ")";

        m_func_MapLoad(mapName);
        
        // stage 시작
        aw_stageUI_Show();

		m_b_awStageWait = true;		// 웨이브딜레이.
		
		yield return new WaitForSeconds(m_startWaitTime);

		m_b_awStageWait = false;	// 웨이브 딜레이끝.
        
        // stopWatch
        if (m_aw_Timer.IsPaused() == true)
        {
            m_aw_Timer.Resume();
            StartCoroutine(timer());
        }
    }

	/// <summary>
	/// Starts the first stage and the stopwatch together, so the 300 seconds already count down
	/// during the first start delay.
	/// </summary>
	private void monLoadStartCallBack()
	{
		if (null != m_awMonLoad)
		{
			StartCoroutine(loadMon());
			
			float EnemyTime = 60 * m_fStageLimitMinute;
			
			m_aw_Timer.Begin(EnemyTime);
			
			StartCoroutine(timer());
		}
	}

	// Use this for initialization
	private void Start() 
	{
		m_aw_Timer = new StopwatchTimer();
	}

    private IEnumerator timer()
    {
        // The timeout is checked first so the stop and the empty-string notice end the chain.
        if (m_aw_Timer.IsStarted() == true &&
            m_aw_Timer.IsTimedOut() == true)
        {
            m_aw_Timer.Stop();

            if (m_func_timeChange != null)
            {
                m_func_timeChange(string.Empty);
            }
            
            yield break;
        }
        
        // An unstarted or paused stopwatch ends the chain silently; loadMon starts a new chain
        // when it resumes the stopwatch.
        if (m_aw_Timer.IsStarted() == false ||
            m_aw_Timer.IsPaused() == true)
        {
            yield break;
        }

        string nowTime = m_aw_Timer.getMinuteSecond();

        if (m_func_timeChange != null)
        {
            m_func_timeChange(nowTime);
        }
        
        yield return new WaitForSeconds(0.5f);

        // Each pass launches a fresh coroutine instead of looping, so one chain keeps running
        // until a timeout or pause ends it.
        StartCoroutine(timer());
    }

    /// <summary>
    /// Summoned monsters never change the count. For example, with a count of 1, stage index 1 and
    /// max stage 3, a kill sets the count to 0 and the stage to 2. Since 2 is not 3, the result is
    /// STAGE_CLEAR and the stopwatch is paused.
    /// </summary>
    public Define.AW_DIE_MON_TYPE die_Mon(bool isSummoned)
    {
        Define.AW_DIE_MON_TYPE retType = Define.AW_DIE_MON_TYPE.SINGLE_MON_DIE;

        if (false == isSummoned)
        {
            m_iLoadCount--;
        }
            
        if (false == isSummoned && 0 == m_iLoadCount)
        {
            m_iNowStage++;
            
            // The stage was just incremented, so this matches only after the final stage's last
            // monster falls.
            bool isAllClear = (m_iNowStage == m_iMaxStage) ? true : false;
            
            if (isAllClear == true)
            {
                m_aw_Timer.Stop();
                
                retType = Define.AW_DIE_MON_TYPE.ALL_CLEAR;
            }
            else
            {
                m_aw_Timer.Pause();
                
                retType = Define.AW_DIE_MON_TYPE.STAGE_CLEAR;
            }
        }
        
        return retType;
    }

    /// <summary>
    /// Shows the blind with the intro for the current stage, then hides the blind after the intro's
    /// lifetime; without a blind or a prefab nothing is shown.
    /// </summary>
    public void aw_stageUI_Show()
    {
        if (DG_Blind == null)
        {
            return;
        }

        if (arr_stageUI.Length <= m_iNowStage)
        {
            return;
        }

        GameObject stagePrefab = arr_stageUI[m_iNowStage];

        if (stagePrefab == null || DG_Blind == null)
        {
            return;
        }
        
        GameObject stagePlayObj = (GameObject)GameObject.Instantiate(stagePrefab, DG_Blind.transform.position, DG_Blind.transform.rotation);

        if (stagePlayObj == null)
        {
            return;
        }
        
        stagePlayObj.transform.parent = DG_Blind.transform;
        stagePlayObj.transform.localScale = new Vector3(1f, 1f, 1f);
        
        float destroyTime = 1f;

        // If the intro has a curve animation, its lifetime is duration plus delay, for example 1.5
        // + 0.5 = 2 seconds; otherwise it is 1 second.
        if (stagePlayObj.transform.FindChild(Define.PATH.STAGE_PLAY))
        {
            NcCurveAnimation ncAni = stagePlayObj.transform.FindChild(Define.PATH.STAGE_PLAY).GetComponent<NcCurveAnimation>();
            
            destroyTime = ncAni.m_fDurationTime;
            
            destroyTime += ncAni.m_fDelayTime;
        }
        
        UnityEngine.Object.Destroy(stagePlayObj, destroyTime);
        
        DG_Blind.SetActive(true);
        
        // Hides the blind after the same time the intro object is destroyed.
        StartCoroutine(aw_StageStart(destroyTime));
    }

    private IEnumerator aw_StageStart(float in_time)
    {
        yield return new WaitForSeconds(in_time);
        
        DG_Blind.SetActive(false);
    }

    /// <summary>
    /// True only after die_Mon has cleared the final stage and left no counted monsters.
    /// </summary>
    public bool isLastMon()
    {
        if (( 0 == m_iLoadCount) &&
            (m_iMaxStage == m_iNowStage))
            return true;

        return false;
    }

    public bool isStageWait()
    {
        return m_b_awStageWait;
    }
}
