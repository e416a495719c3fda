/*
 * Drives a character's HUD panel: an HP slider, a thumbnail icon and a dark overlay that shows on
 * death. In Start, the player's panel (isPetUI false) saves its own and each Pet panel's local
 * position and anchor offsets. It then registers initBy_PlayerData with DungeonGlobal.D_GLOBAL's
 * init list, runs it once and hands setHP to the player controller. initBy_PlayerData links the
 * controller to this UI, sets the icon from the current job and re-lays out the panels in use from
 * the saved slots. setHP moves the slider and shows the overlay when the player, or PET on a pet
 * panel, is dead.
 */
using UnityEngine;

using SmartLocalization;

//------------------------------------------------------------------------------
// StateUI 클래스 : 유저 UI
//------------------------------------------------------------------------------
public class StateUI : MonoBehaviour {
    /// <summary>
    /// Sizes both saved-layout arrays: slot 0 is this panel and slots 1 to 3 are Pet entries, so
    /// Pet may hold at most three.
    /// </summary>
    const int    UI_USER_COUNT = 4; // 직업 개수
    #region GAME_OBJECTS
    UISprite PETICON; // PC 타입이면 없음

    public PETCTR PET;
    #endregion
    #region DRAW_OBJECTS
    public Transform STATE;
    public bool isPetUI = false;

    UISlider HP_slider;

    public Transform[] Pet;
    GameObject DarkTent;
    #endregion
    
    /// <summary>
    /// Index 0 holds this panel and index i + 1 holds Pet[i]; the Vector2 stores the left and right
    /// anchor absolute offsets and stays zero for sprites that are not anchored.
    /// </summary>
    Vector3[] m_arrOrg_UIPos;
    Vector2[] m_arrOrg_UIPoint;

    #region INITIALIZE
    public void initBy_PlayerData()
    {
        if (DungeonGlobal.P_CTR == null) return;
        DungeonGlobal.P_CTR.UI = this;
        DungeonGlobal.P_CTR.setSKEnroll(this);

        #region THUMBNAIL
        CharJobData currentPlayerJob = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();

        JobData job = currentPlayerJob.GetXmlData();
        
        if (job != null && PETICON != null)
        {
            PETICON.spriteName = job.icon;
        }
        #endregion


        // 리포지션.

        int petCount = DungeonInCharacter.Pos - 2;
        // The loop runs i = 0 to petCount inclusive, and Pet[i] takes slot i, one step ahead of
        // its own. With Pos 3, petCount is 1: Pet[0] takes slot 0, Pet[1] takes slot 1, and this
        // panel takes slot 2, after the pets in use. Too short a Pet array returns before anything
        // moves.
        if (Pet.Length <= petCount) return;
        for (int i = 0; i <= petCount; ++i)
        {
            if (Pet[i] != null)
            {
                UISprite usSp0= Pet[i].GetComponent<UISprite>();
                if (usSp0 != null && usSp0.isAnchored)
                {
                    usSp0.leftAnchor.absolute = (int)m_arrOrg_UIPoint[i].x;
                    usSp0.rightAnchor.absolute = (int)m_arrOrg_UIPoint[i].y;
                    usSp0.UpdateAnchors();
                }
                else
                {
                    Pet[i].transform.localPosition = m_arrOrg_UIPos[i];
                }
            }
        }
        UISprite usSp = GetComponent<UISprite>();
		if(usSp != null && usSp.isAnchored){
				usSp.leftAnchor.absolute = (int)m_arrOrg_UIPoint[petCount+1].x;
				usSp.rightAnchor.absolute = (int)m_arrOrg_UIPoint[petCount+1].y;
				usSp.UpdateAnchors();
		}else{
        		transform.localPosition = m_arrOrg_UIPos[petCount+1];
        }

    }
    void Start()
    {
        Transform HPBar_tr = transform.FindChild("BG_ICON/HP_bar");
        if (HPBar_tr != null) 
            HP_slider = HPBar_tr.GetComponent<UISlider>();

        #region THUMBNAIL
        // BG_ICON/Icon and DarkTent must exist, because their lookups are used without a check;
        // the HP bar is optional.
        PETICON = transform.FindChild("BG_ICON/Icon").GetComponent<UISprite>();
        #endregion

        DarkTent = transform.FindChild("DarkTent").gameObject;
        DarkTent.SetActive( false );

        // Only the player's panel saves the layout and wires callbacks; on pet panels both arrays
        // stay null.
        if (isPetUI == false)
        {
			m_arrOrg_UIPos = new Vector3[UI_USER_COUNT];
			m_arrOrg_UIPos[0] = transform.localPosition;
			
			m_arrOrg_UIPoint = new Vector2[UI_USER_COUNT];
            UISprite spr = this.GetComponent<UISprite>();
            if(spr != null && spr.isAnchored){
                m_arrOrg_UIPoint[0] = new Vector2((float)spr.leftAnchor.absolute, (float)spr.rightAnchor.absolute);
            }


	        // The layout is saved before any repositioning, so each later initBy_PlayerData call
	        // restores from the starting layout.
	        for (int i = 0; i < Pet.Length; ++i)
	        {
	            m_arrOrg_UIPos[i + 1] = Pet[i].transform.localPosition;
                spr = Pet[i].GetComponent<UISprite>();
                if(spr != null && spr.isAnchored){
                    m_arrOrg_UIPoint[i + 1] = new Vector2((float)spr.leftAnchor.absolute, (float)spr.rightAnchor.absolute);
                }
	        }

            DungeonGlobal.D_GLOBAL.addFuncInit(initBy_PlayerData);
            initBy_PlayerData();

            if (DungeonGlobal.P_CTR != null)
            {
                DungeonGlobal.P_CTR.funcSetHP = setHP;
            }
        }


    }

    #endregion

    #region BATTLE LOGIC
    //------------------------------------------------------------------------
    // 공격
    // UI관련
    //------------------------------------------------------------------------
    public void setHP(float in_val)
    {
        if (HP_slider != null)
        {
			HP_slider.value = in_val;
			// A pet panel follows PET.DEAD and the player's panel follows the player controller;
			// nothing happens if no HP bar was found.
			DarkTent.SetActive(isPetUI?PET.DEAD:DungeonGlobal.P_CTR.DEAD) ;
        }
    }
    #endregion


}
