/*
 * Drives the angry-point gauge HUD and the skill's activation. FixedUpdate mirrors the shared
 * DungeonGlobal state into the slider, the icon and the two glow effects, using the icon's
 * collider as the record of whether the gauge is full. AngrySkillActive spends the points, slows
 * game time and spawns the AngPlay object under AngryUI. AngrySkillStart then waits in real time,
 * restores the saved time scale, hides the UI and writes the point total to the config file.
 */
using UnityEngine;
using System.Collections;

public class AngrySkill : MonoBehaviour
{
    int AngrySkillIndex = 30000;
    
    SkillData AngrySkilldata;

    UISprite AngryIcon;
    UISlider AngryPoint;

    GameObject EFF_FULL;
    GameObject EFF_NOMAL;

    public GameObject AngryUI;
	public GameObject AngPlay;

    /// <summary>
    /// Real seconds the slowed state lasts. It stays 2 until an activation reads it from the
    /// ANG_PLAY curve, and a later activation that skips that read reuses the last value.
    /// </summary>
    private float m_fPlayTime = 2.0f;
	private const float m_fSlowRate = 0.1f;

	private float m_fSaveTimeScale;
    
    void Start()
    {
        AngrySkilldata = Singleton<XMLSingleton>.Instance.FindSkillList(AngrySkillIndex);
        
        AngryIcon = transform.FindChild("Point/Back").GetComponent<UISprite>();
        // Starts in the not-full look, with the icon greyed and its collider off, which is the
        // state FixedUpdate tests before switching.
        AngryIcon.transform.collider.enabled = false;
		AngryIcon.color = new Color(0.5f, 0.5f, 0.5f);

        AngryPoint = transform.FindChild("Point").GetComponent<UISlider>();

        EFF_FULL = transform.FindChild("Full").gameObject;

        EFF_NOMAL = transform.FindChild("Nomal").gameObject;
    }

	void FixedUpdate()
    {
		if(DungeonGlobal.GameOver == false)
		{
            if (DungeonGlobal.P_CTR == null)
	            return;

	        if (DungeonGlobal.P_CTR.bIs_Angry)
	        {
	            // While angry, the slider shows get_angryTimeRate instead of the collected points.
	            AngryPoint.value = DungeonGlobal.P_CTR.get_angryTimeRate();
	        }
	        else
	        {
	            // Points are shown out of 100: 75 points give 0.75, and 100 gives exactly 1, the
	            // only value treated as full.
	            AngryPoint.value = (DungeonGlobal.GainAngryPoint / 100.0f);
	            
	            if (AngryPoint.value == 1)
	            {
	                // The collider flag makes each full or not-full switch run once per change
	                // instead of every physics step.
	                if (AngryIcon.transform.collider.enabled == false)
	                {
	                    AngryIcon.transform.collider.enabled = true;
						AngryIcon.color = new Color(1.0f, 1.0f, 1.0f);
	                    EFF_FULL.SetActive(true);
	                    EFF_NOMAL.SetActive(false);
	                }
	            }
	            else if(AngryIcon.transform.collider.enabled)
	            {
	                AngryIcon.transform.collider.enabled = false;
					AngryIcon.color = new Color(0.5f, 0.5f, 0.5f);
	                EFF_FULL.SetActive(false);
	                EFF_NOMAL.SetActive(true);
	            }

	            if (DungeonGlobal.D_GLOBAL.Blind.activeInHierarchy)
	            {
	                //블라인드 mect 활성화 됬을시
	                if (EFF_FULL.activeInHierarchy == true)
	                    EFF_FULL.SetActive(false);

	                if(EFF_NOMAL.activeInHierarchy == true)
	                    EFF_NOMAL.SetActive(false);
	            }
	            else if (DungeonGlobal.MAINUI.alpha == 1.0f)
	            {
	                if (AngryPoint.value == 1.0f)
	                {
	                    if (!EFF_FULL.activeInHierarchy)
	                        EFF_FULL.SetActive(true);

	                    if (EFF_NOMAL.activeInHierarchy)
	                        EFF_NOMAL.SetActive(false);
	                }
	                else
	                {
	                    if (EFF_FULL.activeInHierarchy)
	                        EFF_FULL.SetActive(false);

	                    if (!EFF_NOMAL.activeInHierarchy)
	                        EFF_NOMAL.SetActive(true);
	                }
	            }
	            else
	            {
	                if (EFF_FULL.activeInHierarchy == true)
	                    EFF_FULL.SetActive(false);

	                if (EFF_NOMAL.activeInHierarchy == true)
	                    EFF_NOMAL.SetActive(false);
	            }


	        }
		}
		else
		{
			if (EFF_FULL.activeInHierarchy == true)
				EFF_FULL.SetActive(false);
			
			if (EFF_NOMAL.activeInHierarchy == true)
				EFF_NOMAL.SetActive(false);
		}
    }

    void AngrySkillActive()
    {
        // Does nothing until the shared points reach ANG_MAX_POINT, and after that they are spent
        // down to 0 before anything else runs.
        if (DungeonGlobal.GainAngryPoint < DungeonGlobal.ANG_MAX_POINT)
            return;

        DungeonGlobal.GainAngryPoint = 0;

		// The current scale is saved so that AngrySkillStart can put it back after the slowed
		// period.
		m_fSaveTimeScale = Time.timeScale;
		DunBuTime.setTimeScale(m_fSlowRate, false);

        if (AngryUI != null)
		{
			AngryUI.SetActive(true);
			GameObject ag =(GameObject)Object.Instantiate(AngPlay, AngryUI.transform.position, AngryUI.transform.rotation);

			ag.transform.parent = AngryUI.transform;
            ag.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

			if(ag.transform.FindChild(Define.PATH.ANG_PLAY))
			{
				NcCurveAnimation curveAni = ag.transform.FindChild(Define.PATH.ANG_PLAY).GetComponent<NcCurveAnimation>();

				// The wait is taken from the unscaled duration plus delay, and then both are
				// multiplied by the slow rate. For example, 1.5 and 0.5 give a 2-second wait and
				// become 0.15 and 0.05.
				m_fPlayTime = curveAni.m_fDurationTime;
				m_fPlayTime += curveAni.m_fDelayTime;

				curveAni.m_fDurationTime *= m_fSlowRate;
				curveAni.m_fDelayTime *= m_fSlowRate;
			}

			Object.Destroy(ag, m_fPlayTime);
		}

		StartCoroutine(AngrySkillStart());
    }

	IEnumerator AngrySkillStart()
	{
		// Time.realtimeSinceStartup ignores Time.timeScale, so the loop lasts m_fPlayTime real
		// seconds even at the slowed rate.
		float pauseEndTime = Time.realtimeSinceStartup + m_fPlayTime;
		
		while (Time.realtimeSinceStartup < pauseEndTime)
		{
			yield return 0;
		}
		DunBuTime.setTimeScale(m_fSaveTimeScale, false);
		
		if (AngryUI != null)
        {
            AngryUI.SetActive(false);
        }
		
		// Saves the point total, which is 0 here unless points were added during the wait.
		ConfigManager.writeConfigFile(DungeonGlobal.GainAngryPoint.ToString(), ConfigManager.CONFIG_LINE_DEFINE.ANGRY_POINT);
	}
}
