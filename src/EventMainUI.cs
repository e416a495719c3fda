/*
 * Runs the lobby's main screen. Start publishes the instance through the static em and initializes
 * the lobby creatures, gold box, daily cash box and pocket money. It then runs LoadVillageData,
 * which fills the level, currency and experience displays, checks death rewards, fetches energy,
 * loads the profile, runs the daily attendance book and sets the shop navigation hints. When
 * PlayerData has no nickname, Start also runs Garmun_GetMyInfo, which copies the server profile
 * into PlayerData and then runs LoadVillageData a second time. Update and LateUpdate redraw the
 * currency and energy labels from PlayerData every frame, and each server coroutine accepts a
 * response only when isOK holds and the code is 100.
 */
using UnityEngine;
using System.Collections;
using System;
using SimpleJSON;
using SmartLocalization;
using GameUtils;
using Define;

public class EventMainUI : MonoBehaviour
{
	/// <summary>
	/// Set in Start and cleared in OnDestroy, so it is null before the lobby starts and after it is
	/// destroyed.
	/// </summary>
	public static EventMainUI em;
	public GameObject obj_boxCollider;
	public UISprite sp_profileImage;			//프로필 사진
	public UILabel sp_profileNickName;			//프로필 닉네임

	public GameObject CharacterObj;
	public LobbyCreatureManager m_lobbyCharManager = null;

	public EventGoldBox m_goldBox;	
	public EventDailyCash m_dailyCashBox;

    public EventPocketMoney m_pocketMoney;
  
	public UILabel EnergyTimeLabel;					//오른쪽상단에 보여지는 에너지충전시간...
	public UILabel RelaxLabel;						// 휴식포인트
	public UILabel CityLevel;							//마을 레벨
	public UILabel Gold_Text;						//마을에서의 골드      
	public UILabel Diamond_Text;					//마을에서의 다이아    
	public UILabel Energy_Text;						//마을에서의 에너지    
	public UILabel Love_Text;						//마을에서의 HEART     
	public static int Energy_code;					//에너지 충전시간      
	public UISlider Village_ExpBar;					//마을에서의 경험치바  
	public GameObject DeathRewardUI;				//죽어서 받은 보상     
	public GameObject RoolBook;						//일일 출첵보상UI		
	public GameObject RoolBookCheckGroup;			//출는 박스UI        
	public ToastManager toastManager;
  
	public Coroutine c;

	public static int m_remainTime;

    #region UI
    /// <summary>
    /// setData writes into and returns this one shared instance, so every UI registered through it
    /// sees the fields of the latest call.
    /// </summary>
    UIInfo m_uiinfo = new UIInfo();
		public UIInfo setData(GameObject go, string layer, string title, GameObject target, string functionName, bool showType)
		{
			m_uiinfo.m_UIObject = go;
			m_uiinfo.m_UILayername = layer;
			m_uiinfo.m_UITitle = title;
			m_uiinfo.m_Target = target;
			m_uiinfo.m_functionName = functionName;
			m_uiinfo.b_showBackground = showType;

			return m_uiinfo;
		}
    #endregion
    
    void Start()
	{
		// With no nickname in PlayerData, the profile is fetched. This fetch runs alongside the
		// LoadVillageData started at the end of Start.
		if (Singleton<WorldData>.Instance.m_playerData.NickName == string.Empty)
		{
			StartCoroutine(Garmun_GetMyInfo());
		}

        em = this;
        EnergyTimeLabel.text = string.Empty;

        // 캐릭터들 랜덤으로 출력
        m_lobbyCharManager = CharacterObj.transform.parent.GetComponent<LobbyCreatureManager>();
		m_lobbyCharManager.Init();

        // 골드 상자
        m_goldBox = GameObject.Find("UI Root (2D)/Camera_2/Anchor/MainIconUI/ImageMain/Group_Icon/Icon/IC_GoldBox").GetComponent<EventGoldBox>();
        m_goldBox.Init();

		m_dailyCashBox = GameObject.Find("UI Root (2D)/Camera_2/Anchor/MainIconUI/ImageMain/Group_Icon/Icon/IC_DailyCash").GetComponent<EventDailyCash>();
		m_dailyCashBox.Init();
        m_pocketMoney.Init();
        GameDebug.Log("GetMyInfo API Start");
      StartCoroutine(LoadVillageData());
      GameDebug.Log("GetMyInfo API End");
	}

	void OnDestroy()
	{
		em = null;
	}

	/// <summary>
	/// Runs after every Update, so its "{0}/{1}" energy text replaces the "{0} / {1}" text that
	/// UpdateEnergyUI wrote in the same frame.
	/// </summary>
	void LateUpdate()
	{
		PlayerData playerData = Singleton<WorldData>.Instance.m_playerData;
		Gold_Text.text = UtilLabel.GoodsLabel(playerData.Gold);
		Diamond_Text.text = UtilLabel.GoodsLabel(playerData.Diamond);
		Energy_Text.text = string.Format("{0}/{1}", UtilLabel.GoodsLabel(playerData.Energy), playerData.MaxEnergy);
		Love_Text.text = string.Format("{0}/1500", UtilLabel.GoodsLabel(playerData.Heart));

		RelaxLabel.text = string.Format("{0} / 100", playerData.RestPoint);
	}

	/// <summary>
	/// Order matters here. The dungeon index is copied before anything is drawn, and the attendance
	/// book is awaited before the navigation hints, the disconnect listener, the collider change
	/// and the toast check. Only the steps after RoolBookCheck wait; Energy_Check runs on its own.
	/// </summary>
	public IEnumerator LoadVillageData()
  {
	  PlayerData playerData = Singleton<WorldData>.Instance.m_playerData;
      Debug.Log("ResponseLogin.garmun_exp : " + playerData.Exp);

	  RetentionManager.CheckLv(playerData.LastVillageLevel, playerData.VillageLevel);
	  RetentionManager.CheckDun(Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex);
	  
      playerData.NowDunIndex = Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex;
	  	
      CityLevel.text = playerData.VillageLevel.ToString();
			
  	// The "#,###" format groups thousands, so 1234567 becomes "1,234,567", but it turns 0 into an
  	// empty string. LateUpdate overwrites both labels on the next frame anyway.
  	string _Gold = String.Format("{0:#,###}", playerData.Gold);
  	Gold_Text.text = string.Format("{0}", _Gold);
  	string _Diamond = String.Format("{0:#,###}", playerData.Diamond);
  	Diamond_Text.text = string.Format("{0}", _Diamond);
  
      BackgroundManager.CHANGE = true;
  
      if (playerData.Exp != 0)
		{
			// Util.ExpSliderValue is treated as a percentage: 45 gives a slider value of 0.45 and
			// the label "45%".
			float ExpValue = Util.ExpSliderValue(playerData.VillageLevel, playerData.Exp);
			Village_ExpBar.value = ExpValue / 100f;
			Village_ExpBar.transform.FindChild("Foreground").GetComponent<UISprite>().alpha = 1;
			Village_ExpBar.transform.FindChild("Label").GetComponent<UILabel>().text = ExpValue + "%";
		}
      else
		{
			Village_ExpBar.value = 0f;
			// Zero experience hides the bar's foreground sprite completely.
			Village_ExpBar.transform.FindChild("Foreground").GetComponent<UISprite>().alpha = 0;
			Village_ExpBar.transform.FindChild("Label").GetComponent<UILabel>().text = "0%";
		}
  
      // Death rewards are checked only when no dungeon start is pending.
      if (DungeonGlobal.gLastStart == Define.DUNGEON_START.NONE)
      {
          DrawCharacterDeath(false);
      }

	  Singleton<EventRelax>.Instance.ModeChangeUI();

	  StartCoroutine(Energy_Check());

      LoadPoPoMon();

      // The attendance book runs only once at least one dungeon has been cleared.
      if (Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex > 0)
      {
          yield return StartCoroutine(RoolBookCheck());
      }
	  OnMainRobbyNavimation();

	  Singleton<GooglePlayServiceManager>.Instance.AddDisconnectListener();

	  obj_boxCollider.transform.GetComponent<BoxCollider>().enabled = false;
      // 던전일경우 Global 값을 True 로..
      if (DungeonGlobal.gLastStart != Define.DUNGEON_START.NONE)
      {
          StrengthenNavigator.b_navigator = true;
      }

    StartCoroutine(toastManager.CheckShow());
   }

   /// <summary>
   /// Acts only once per death, because DungeonGlobal.IsDeath is cleared whatever happens. The
   /// reward panel opens only for fewer than 4 recorded deaths that are not yet accepted.
   /// DeathAccept is set locally before showing the panel so it cannot open twice.
   /// </summary>
   public void DrawCharacterDeath(bool isShowing = false)
   {
	   PlayerData playerData = Singleton<WorldData>.Instance.m_playerData;
       if (DungeonGlobal.IsDeath)
       {
           int deathCnt = playerData.DeathCnt;
           bool isComplete = playerData.DeathAccept;

           if (deathCnt < 4 && !isComplete)
           {
               playerData.DeathAccept = true;
               ShowDeathQuestReward(deathCnt, isShowing);
           }
           DungeonGlobal.IsDeath = false;
       }
   }

	/// <summary>
	/// Shows the gacha hint when merchant 9000 or 9101 is free. Shows the buff hint when any of
	/// 6001, 6101 or 6201 is free. The flags come from checkFreeGachaAble.
	/// </summary>
	public void OnMainRobbyNavimation()
	{
		PlayerData playerData = Singleton<WorldData>.Instance.m_playerData;
		if (playerData.GetFreeMerchant(9000) || playerData.GetFreeMerchant(9101))
		{
			EventStore._EventStore.Navi_Gacha.SetActive(true);
		}
		else
		{
			EventStore._EventStore.Navi_Gacha.SetActive(false);
		}

		if (playerData.GetFreeMerchant(6001) || playerData.GetFreeMerchant(6101) || playerData.GetFreeMerchant(6201))
		{
			EventStore._EventStore.Navi_Buff.SetActive(true);
		}
		else
		{
			EventStore._EventStore.Navi_Buff.SetActive(false);
		}

		EventDungeon._EventDungeon.SetNaviMotion();
		EventStore._EventStore.SetNaviMotion();       
	}

	IEnumerator Garmun_GetMyInfo()
	{
		// Waits one frame at most; it does not loop until Caching is ready.
		if (false == Caching.ready)
			yield return null;
		ResponseData r = new ResponseData();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.GARMUN_GETMYINFO, r));
		var node = r.node;
		int err = r.responseCode;

		if (r.isOK)
		{
			if (err == 100)
			{
				PlayerData playerData = Singleton<WorldData>.Instance.m_playerData;
				playerData.NickName = node[0]["CharID"];
				playerData.VillageLevel = node[0]["GarmunLevel"].AsInt;
				playerData.Exp = node[0]["GarmunExp"].AsInt;
				playerData.Gold = node[0]["GarmunMoney"].AsInt;
				playerData.Diamond = node[0]["Diamond"].AsInt;
				playerData.Energy = node[0]["Energy"].AsInt;
				playerData.Heart = node[0]["Love"].AsInt;								
				playerData.GroupKey = node[0]["GroupKey"].AsInt;
				playerData.m_itemInvenData.SlotCount = node[0]["inven_cnt"].AsInt;
				playerData.m_petInvenData.SlotCount = node[0]["pet_cnt"].AsInt;

				// 아클라 결사, 파티 정보
				playerData.GroupType = (Association_TYPE)node[0]["GroupType"].AsInt;
				playerData.GroupPoint = node[0]["GroupPoint"].AsInt;
				playerData.BattlePoint = node[0]["BattlePoint"].AsInt;
				playerData.BattleCoin = node[0]["BattleGetPoint"].AsInt;
				playerData.BattleKey = node[0]["battle_key"].AsInt;

				playerData.NowDunIndex = node[0]["NowDungeonIndex"].AsShort;
				playerData.LastClearDunIndex = node[0]["LastClearDunIndex1"].AsShort;

				playerData.ExpPotion = node[0]["expPotionCnt"].AsInt;
				playerData.GoldPotion = node[0]["goldPotionCnt"].AsInt;
				playerData.SpeedPotion = node[0]["speedPotionCnt"].AsInt;
				playerData.DailyDungeon = node[0]["DailyDungeon"].AsInt;
				playerData.RestMode = node[0]["rest_mode"].AsInt == 1 ? true : false;
				playerData.PresentCnt = node[0]["present"].AsInt;
				// 사망
				playerData.DeathCnt = node[0]["DeathCnt"].AsInt;			// n번을 죽었는지
				playerData.DeathAccept = (node[0]["DeathAccept"].AsInt == 1);		//보상을 받았는지 결과값 1이 받았다.

				playerData.m_deckData.CurDeckNum = node[0]["MainDeck"].AsInt;			//메인덱 번호				

				// Redraws the lobby with the fresh values; this is the second LoadVillageData run
				// begun from Start.
				yield return StartCoroutine(LoadVillageData());
			}
		}
	}

    /// <summary>
    /// 죽은 UI 불러오기
    /// </summary>
    /// <param name="count">죽은 RewardType</param>
    /// <param name="isShowing"> 결과값이 0허용 or 1막음이 들어갑니다. </param>
    public void ShowDeathQuestReward(int count, bool isShowing)
    {
		// Both branches log the same text; isShowing only changes how the panel is registered
		// below.
		if (isShowing == false)
		{
			Debug.Log("isShowing is value = " + isShowing);
		}
		else
		{
			Debug.Log("isShowing is value = " + isShowing);
		}

	    CharJobData charData = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();

		DeathRewardUI.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = UIManager.CharacterJobIcon(charData.JobIndex);
		DeathRewardUI.transform.FindChild("Icon/Rank").GetComponent<UISprite>().spriteName = UIManager.CreatureRank(charData.Grade);
		DeathRewardUI.transform.FindChild("Icon/Rank").GetComponent<UISprite>().MakePixelPerfect();
		DeathRewardUI.transform.FindChild("Title").GetComponent<UILabel>().text = string.Format(LanguageManager.Instance.GetTextValue("code.318"), count);
        // The reward is five per death, so a count of 3 shows 15.
        DeathRewardUI.transform.FindChild("Msg").GetComponent<UILabel>().text = string.Format(LanguageManager.Instance.GetTextValue("code.317"), count * 5);  // UI 에 띄어주는 수량
        BackgroundManager.Camera_1.SetActive(true);
        // 백그라운드 매니져에게 보내주기..
        

		m_uiinfo = setData(DeathRewardUI, Define.Define.layer_WINDOW, string.Empty, this.gameObject, "ExitDeathReward", isShowing);
        // The two flags passed to SetdicBS swap depending on isShowing, and the same value goes
        // into b_showBackground. ExitDeathReward is the close callback, named for this GameObject.
        if (isShowing)
        {
            BackgroundManager.SetdicBS(m_uiinfo, true, false);
        }
        else
        {
            BackgroundManager.SetdicBS(m_uiinfo, false, true);
        }
    }

    /// <summary>
    /// If a completed quest is waiting (QM_Index is not 0), its window is shown again. Then this
    /// panel is hidden and BackgroundManager.RemoveDicBS is called.
    /// </summary>
    public void ExitDeathReward()
    {
        if (EventQuest._CompleteQuestData.QM_Index != 0)
        {
            EventQuest.instance.UI_QuestComplete.SetActive(true);
        }
        DeathRewardUI.SetActive(false);
        BackgroundManager.RemoveDicBS();
    }


	public IEnumerator Energy_Check()
	{// 에너지 받아오기
		if (false == Caching.ready)
			yield return null;

		ResponseData r = new ResponseData();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.GARMUN_CHECKENERGY, r));
		var node = r.node;
		int err = r.responseCode;

		if (r.isOK)
		{
			if (err == 100)
			{
				PlayerData playerData = Singleton<WorldData>.Instance.m_playerData;

				// 에너지,시간 갱신
				playerData.Energy = node["Energy"].AsInt;
				// remain_time becomes an absolute deadline on the realtimeSinceStartup clock,
				// which UpdateEnergyUI counts down against.
				playerData.NextEnergyCheckTime = Time.realtimeSinceStartup + node["remain_time"].AsFloat;
				playerData.RestPoint = node["restCnt"].AsInt;

				// 배경 갱신
				BackgroundManager.CHANGE = true;
			}
			else
			{
				MsgBox.showBugMsg(r.url, r.responseCode);
			}
		}
	}

	public void LoadPoPoMon()
	{
		CharJobData selectJob = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();

		sp_profileImage.spriteName = UIManager.OnSettingProfileImage(selectJob.JobIndex);
		sp_profileNickName.text = Singleton<WorldData>.Instance.m_playerData.NickName;

		m_lobbyCharManager.LoadAll(selectJob.JobIndex, selectJob.Grade);
	}

	#region ROOL BOOK UI

	/// <summary>
	/// With a reward pending, the days before today are stamped at once. The book is then
	/// registered as a system-layer window that closes through closeRoolBook on EventRightButton,
	/// and today's stamp appears 0.5 s later. The flag is cleared afterwards so this path runs
	/// once. For example, a DAILYCHECK_Today of 3 stamps children 0 and 1, then child 2. Otherwise
	/// every stamp through today is shown and the book stays hidden.
	/// </summary>
	public IEnumerator RoolBookCheck()
	{
		if (Login.DAILYCHECK_REWARD)
		{
			GameDebug.Log("출석보상을 받을 수 있는 조건만족");
			for (int i = 0; i < Login.DAILYCHECK_Today - 1; i++)
			{
				RoolBookCheckGroup.transform.GetChild(i).transform.gameObject.SetActive(true);
			}
			BackgroundManager.Camera_1.SetActive(false);
			m_uiinfo = setData(RoolBook, Define.Define.layer_SYSTEM, string.Empty, EventRightButton.instance.gameObject, "closeRoolBook", false);
			BackgroundManager.SetdicBS(m_uiinfo, false, true);

			yield return new WaitForSeconds(0.5f);

			RoolBookCheckGroup.transform.GetChild(Login.DAILYCHECK_Today - 1).transform.gameObject.SetActive(true);
			Login.DAILYCHECK_REWARD = false;
		}
		else
		{
			GameDebug.Log("이미 오늘의 출석체크보상을 받았음.");
			for (int i = 0; i < Login.DAILYCHECK_Today; i++)
			{
				RoolBookCheckGroup.transform.GetChild(i).transform.gameObject.SetActive(true);
			}
			RoolBook.SetActive(false);
		}
	}

	#endregion

	// 에너지 충전시간 카운트
	void Update()
	{
        UpdateEnergyUI();
    }

	public void UpdateEnergyUI()
	{
		if(null != Energy_Text && null != EnergyTimeLabel)
		{
			PlayerData playerData = Singleton<WorldData>.Instance.m_playerData;
			Energy_Text.text = string.Format("{0} / {1}", playerData.Energy, playerData.MaxEnergy);

			if (playerData.Energy >= playerData.MaxEnergy)
			{
				EnergyTimeLabel.text = string.Empty;
			}
			else
			{
				int remain = Mathf.CeilToInt(playerData.NextEnergyCheckTime - Time.realtimeSinceStartup); // 남은 시간
				int m = remain / 60; // 분
				// Example: 65 s left gives "1 : 05" through the zero-padding branch, and 130 s
				// gives "2 : 10".
				int s = remain % 60; // 초

				if (s > 9)
				{
					EnergyTimeLabel.text = string.Format("{0} : {1}", m, s);
				}
				else
				{
					EnergyTimeLabel.text = string.Format("{0} : 0{1}", m, s);
				}
			}
		}
	}

	void ShowGoogleLeaderBoard()
	{
		Singleton<GooglePlayServiceManager>.Instance.showLeaderBoardsUI();
	}

	void ShowGoogleAchievement()
	{
		Singleton<GooglePlayServiceManager>.Instance.showAchievementsUI();
	}

	void ShowCoupon()
	{
		Singleton<CouponEventListener>.Instance.Show();
	}

	#region 몬스터 리사이즈

	static Vector3 resizeCretureScaleValue = new Vector3(0.7f, 0.7f, 0.7f);
	/// <summary>
	/// Looks up the named child and, if it is absent, retries with the part before the first
	/// underscore, so "Abc_2" becomes "Abc". A renderer whose bounds' half-height exceeds 18
	/// shrinks the given scale to 70 percent, for example (1,1,1) to (0.7,0.7,0.7). Otherwise, or
	/// when nothing is found, targetScale is returned unchanged.
	/// </summary>
	public static Vector3 getRobbyCretureScale(GameObject target, string targetName, Vector3 targetScale)
	{
		Transform trans = target.transform.FindChild(targetName);
		if (trans == null)
		{
			targetName = targetName.Split('_')[0];
			trans = target.transform.FindChild(targetName);
		}

		if (trans != null && trans.renderer)
		{
			if (trans.renderer.bounds.extents.y > 18.0f)
			{
				return resizeCretureScaleValue.y * targetScale;
			}
		}

		return targetScale;
	}
	#endregion
	
    public static bool BUFFSTART = false;

	/// <summary>
	/// Routes a received reward. A positive itemXmlIdx is matched against the currency types, each
	/// adding amount to its PlayerData counter. Any other item goes to the inventory only if it
	/// exists in the XML data and itemDataIdx is positive. With no item, a pet needs both indices
	/// positive and a matching XML entry, and it is also marked in the collection.
	/// BackgroundManager.CHANGE is set in every case.
	/// </summary>
	public static void UpdateItemCount(int itemDataIdx, int itemXmlIdx, int petDataIdx, int petXmlIdx, int amount)
	{
		PlayerData playerData = Singleton<WorldData>.Instance.m_playerData;
		if (itemXmlIdx > 0)
		{
			// 재화 아이템
			switch (itemXmlIdx)
			{
				case (int)Goods_Type.Gold:
				case (int)Goods_Type.Goldbox:
					playerData.Gold += amount;
					break;
				case (int)Goods_Type.Diamond:
				case (int)Goods_Type.Coin:
					playerData.Diamond += amount;
					break;
				case (int)Goods_Type.Heart:
				case (int)Goods_Type.LoveGem:
					playerData.Heart += amount;
					break;
				case (int)Goods_Type.Energy:
				case (int)Goods_Type.Energybox:
                case (int)Goods_Type.Energioncore:
					playerData.Energy += amount;	
					break;
			    case (int)Goods_Type.AsscociationCoin:
			        playerData.BattleCoin += amount;

			        break;
                case (int)Goods_Type.Feather:
                    playerData.Feather += amount;
                    break;
				default:
					ItemData itemData = Singleton<XMLSingleton>.Instance.FindItemList(itemXmlIdx);
					if (itemData != null && itemDataIdx > 0)
					{
						playerData.AddInvenItem(itemDataIdx, itemXmlIdx, amount);
					}
					break;
			}
		}
		else if (petDataIdx > 0 && petXmlIdx > 0)
		{
			PetData petData = Singleton<XMLSingleton>.Instance.FindPetList(petXmlIdx);
			if (petData != null)
			{
				playerData.m_petInvenData.AddNewPetItem(petDataIdx, petXmlIdx);				
				playerData.m_petCollectData.SetCollectData(petXmlIdx, false);
			}
		}
		else
		{
			GameDebug.Log("Can't Find Receive Item");
		}

        BackgroundManager.CHANGE = true;
	}

	#region 무료 가챠

	public IEnumerator checkFreeGachaAble()
	{
		ResponseData r = new ResponseData();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.MERCHANT_GETFREE, r));
		var node = r.node;
		int err = r.responseCode;

		if (r.isOK)
		{
			if (err == 100)
			{
				PlayerData playerData = Singleton<WorldData>.Instance.m_playerData;
				// An Enable value of 0 marks that merchant as free; any other value marks it as
				// not free.
				playerData.SetFreeMerchant(9000, node[0]["9000Enable"].AsInt == 0);
				playerData.SetFreeMerchant(9101, node[0]["9101Enable"].AsInt == 0);
				playerData.SetFreeMerchant(6001, node[0]["6001Enable"].AsInt == 0);
				playerData.SetFreeMerchant(6101, node[0]["6101Enable"].AsInt == 0);
				playerData.SetFreeMerchant(6201, node[0]["6201Enable"].AsInt == 0);

				// Applies the same hint rules as OnMainRobbyNavimation to the freshly stored
				// flags.
				if (playerData.GetFreeMerchant(9000) || playerData.GetFreeMerchant(9101))
				{
					EventStore._EventStore.Navi_Gacha.SetActive(true);
				}
				else
				{
					EventStore._EventStore.Navi_Gacha.SetActive(false);
				}

				if (playerData.GetFreeMerchant(6001) || playerData.GetFreeMerchant(6101) || playerData.GetFreeMerchant(6201))
				{
					EventStore._EventStore.Navi_Buff.SetActive(true);
				}
				else
				{
					EventStore._EventStore.Navi_Buff.SetActive(false);							
				}
			}
			else
			{
				MsgBox.showBugMsg(r.url, r.responseCode);
			}
		}
	}

	#endregion

    #region Define

    delegate void Delegate_func_char(int Pos);

    #endregion
}
