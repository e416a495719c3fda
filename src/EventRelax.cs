/*
 * Switches the player between normal and rest mode and runs the rest-point draw. Both requests go
 * to the server through NetworkConnect coroutines. A response code equal to MAX updates the shared
 * PlayerData and the UI; any other code shows a bug message. ModeChangeUI builds every widget and
 * push change from PlayerData.RestMode, so RestMode must be set before it runs. One reused UIInfo
 * registers select_RelaxMode with BackgroundManager, and Close removes that registration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventRelax : Singleton<EventRelax>
{
	public GameObject select_RelaxMode;
	public GameObject obj_RelaxMode;
	public GameObject percentage_relax;
	public UILabel pointStore;
	public GameObject AppExit;

	/// <summary>
	/// MAX is both the success response code checked after each request and the cap on rest points
	/// shown in the point label.
	/// </summary>
	public const int MAX = 100;
	public const int RELAX_TIME = 300;

	/// <summary>
	/// Tracks whether percentage_relax is active; ShowRelaxPercentageTable flips the flag and the
	/// object together.
	/// </summary>
	bool b_percentage_relax = false;
	
	private UIInfo m_uiinfo = new UIInfo();

	/// <summary>
	/// Overwrites the one shared UIInfo and returns that same object, so callers that assign the
	/// result back to m_uiinfo still hold a single instance.
	/// </summary>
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
	
	// Use this for initialization
	void Start()
	{
	}
	// Update is called once per frame
	void Update()
	{
	}
	
	void OnDestroy()
	{
		this.ReleaseInstance();
	}
	
	public void OnClickRelaxBtn()
	{
		// Because the flag is set to true first, the toggle below takes its hide branch, so this
		// click leaves percentage_relax inactive and the flag false.
		b_percentage_relax = true;
		ShowRelaxPercentageTable();

		// The UIInfo names Close and this object as its target, which pairs this registration with
		// the RemoveDicBS call in Close.
		m_uiinfo = setData(this.select_RelaxMode, Define.Define.layer_WINDOW, string.Empty, this.gameObject, "Close", false);
		BackgroundManager.SetdicBS(m_uiinfo, false, true);
	}
	
	void Close()
	{
		NGUITools.SetActive(this.select_RelaxMode, false);
		BackgroundManager.RemoveDicBS();
	}
	
	void OnSelectRelaxMode()
	{
		GameUtils.GameDebug.Log("EventMainUI.m_remainTime : " + EventMainUI.m_remainTime);
		// Stops EventMainUI's stored coroutine, when one exists, before requesting rest mode (1).
		if(EventMainUI.em.c != null)
		{
			GameUtils.GameDebug.Log("코루틴 멈춰라");
			StopCoroutine(EventMainUI.em.c);
		}
		Close();
		StartCoroutine(ModeChange(1));
	}
	
	public void OnSelectVillageMode()
	{
		// Does nothing while the BlockPannel panel is active. RestMode is cleared locally before
		// the server answers, and the energy check runs alongside ModeChange rather than after it.
		if(BlockPannel.instance.panel.gameObject.activeSelf == false)
		{
			Singleton<WorldData>.Instance.m_playerData.RestMode = false;
			GameUtils.GameDebug.Log("After EventMainUI.m_remainTime : " + EventMainUI.m_remainTime);

			StartCoroutine(ModeChange(0));
			StartCoroutine(EventMainUI.em.Energy_Check());
		}
	}
	
	IEnumerator ModeChange(int modeType)
	{
		WWWForm form = new WWWForm();
		form.AddField("mode", modeType);
		
		ResponseData r = new ResponseData();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.OTHER_MODECHANGE, r, form, false));
		
		if(r.isOK)
		{
			// Mode 0 clears RestMode and any other mode sets it. When isOK is false, no state
			// changes and nothing is shown.
			if(r.responseCode == MAX)
			{
				string msg = string.Empty;
				
				if(modeType == 0)
				{
					msg = "일반";
					Singleton<WorldData>.Instance.m_playerData.RestMode = false;
				}
				else
				{
					msg = "휴식";
					Singleton<WorldData>.Instance.m_playerData.RestMode = true;
				}
				
				RetentionManager.retention(RetentionManager.PLAY_RELAX, msg);
				
				ModeChangeUI();
			}
			else
			{
				MsgBox.showBugMsg(r.url, r.responseCode);
			}
		}
	}
	
	public void ModeChangeUI()
	{
		PlayerData pData = Singleton<WorldData>.Instance.m_playerData;
		
		if(pData.RestMode == false)
		{
			LocalPushShooter.ShootEnergy();
			LocalPushShooter.CancelShootRest();
			
			obj_RelaxMode.SetActive(false);
			if(!NewTutorialManger.isShowingTutorial)
            {
				BackgroundManager.Camera_1.SetActive(true);
			}
		}
		else
		{
			LocalPushShooter.ShootRest();
			LocalPushShooter.CancelShootEnergy();
			
			// For example, a RestPoint of 37 shows as 37/ 100.
			pointStore.text = Singleton<WorldData>.Instance.m_playerData.RestPoint + "/ " + MAX;
			obj_RelaxMode.SetActive(true);
			BackgroundManager.Camera_1.SetActive(false);
		}
	}
	
	void ShowRelaxPercentageTable()
	{
		if(!b_percentage_relax)
		{
			b_percentage_relax = true;
			percentage_relax.SetActive(true);
		}
		else
		{
			b_percentage_relax = false;
			percentage_relax.SetActive(false);
		}
	}
	
	void OnRelaxGaCha()
	{
		StartCoroutine(RelaxGaCha());
	}
	
	IEnumerator RelaxGaCha()
	{
		ResponseData r = new ResponseData();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.GACHA_GACHAREST, r, null, false));
		
		SimpleJSON.JSONNode node = r.node;
		int err = r.responseCode;
		
		if(r.isOK)
		{
			if(err == MAX)
			{
				Close();
				
				ItemData itemData = Singleton<XMLSingleton>.Instance.FindItemList(node["ItemIndex"].AsInt);
				PlayerData pdata = Singleton<WorldData>.Instance.m_playerData;
				int GetAmount = node["Amount"].AsInt;

				// Each successful draw deducts ten rest points locally.
				pdata.RestPoint -= 10;

                // Item index 8104 adds the amount to Gold and sets BackgroundManager.CHANGE. Any
                // other item goes to the inventory under the returned DataIndex.
                if (node["ItemIndex"].AsInt == 8104)
                {
                    pdata.Gold += GetAmount;
                    BackgroundManager.CHANGE = true;
                }
                else
                {
                    int DataIndex = node["DataIndex"].AsInt;
                    Singleton<WorldData>.Instance.m_playerData.AddInvenItem(DataIndex, node["ItemIndex"].AsInt, GetAmount);
                }

				// A retry is offered only while at least ten points remain. For example, 25 points
				// drop to 15 and keep OnRelaxGaCha as the retry, while 15 drop to 5 and pass null.
				if(pdata.RestPoint < 10)
				{
					UIManager.UI.UI_ItemGachaInfoView.ShowItemGacha(itemData.index, GetAmount, new GachaInfoView_Item.DelegateFunc_OnClickOk(CloseView) , null);
				}
				else
				{
					UIManager.UI.UI_ItemGachaInfoView.ShowItemGacha(itemData.index, GetAmount, new GachaInfoView_Item.DelegateFunc_OnClickOk(CloseView) , new GachaInfoView_Item.DelegateFunc_OnClickRe(OnRelaxGaCha));
					UIManager.isReOpen = true;
				}
			}
			else
			{
				MsgBox.showBugMsg(r.url, r.responseCode);
			}
		}
	}
	
	void CloseView()
	{
		// When the draw result view is dismissed, this restores the same background registration
		// that OnClickRelaxBtn makes.
		m_uiinfo = setData(this.select_RelaxMode, Define.Define.layer_WINDOW, string.Empty, this.gameObject, "Close", false);
		BackgroundManager.SetdicBS(m_uiinfo, false, true);
	}
	
	void RequestAppExit()
	{
		AppExit.SetActive(true);
	}
}
