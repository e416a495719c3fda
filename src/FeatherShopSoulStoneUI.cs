/*
 * Runs the soul stone exchange tab of the feather shop. The player picks a source job class,
 * raises a unit count, then picks a target class, and a confirm popup sends the exchange to the
 * server. State lives in three fields: the selected source, the wanted target and the unit count.
 * ClearSelect resets them, and UpdateWindow renders them into six per-class rows and a summary
 * panel. Each unit consumes SOULSTONE_CHANGE_RATE source stones and costs that many times
 * SOULSTONE_CHANGE_PRICE feathers. Stone item indexes are 5200 plus the job class value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;

public class FeatherShopSoulStoneUI : MonoBehaviour {
	/// <summary>
	/// Widgets for one job-class row: the owned count and select button, the selection check mark,
	/// and the target's exchange count and button.
	/// </summary>
	private struct SoulStoneUIInfo
	{
		public UILabel haveCount;
		public UIButton soulstoneBtn;
		public UISprite selectSprite;
		public UILabel exchangeCount;
		public UIButton exchangeBtn;
	}
	
	/// <summary>
	/// Source stones per exchange unit. With SOULSTONE_CHANGE_PRICE feathers per stone, one unit
	/// costs 2 × 10 = 20 feathers.
	/// </summary>
	private const int SOULSTONE_CHANGE_RATE	= 2;
	private const int SOULSTONE_CHANGE_PRICE = 10;
	
	private Transform				m_transform;
	private FeatherShopWindow		m_parentWindow;
	
	private Define.JobClass			m_selectedJobClass;
	private Define.JobClass			m_wantedJobClass;
	/// <summary>
	/// Counted in exchange units, not stones. A value of 3 means 6 source stones and 60 feathers,
	/// and 3 is passed to the reward view as the result amount.
	/// </summary>
	private int						m_useSoulStoneCount;		// 바꾸고자 하는 소울스톤 개수
	
	// 선택중인 정보 UI
	private UILabel					m_selectedStoneName;
	private UISprite				m_selectedStoneImage;
	private UILabel					m_useStoneCountLabel;
	private UILabel					m_leftStoneCOuntLabel;
	private UILabel					m_useFeatherCountlabel;
	
	/// <summary>
	/// Keyed by JobClass values 1 to 6, which match child objects named "1" to "6".
	/// </summary>
	private Dictionary<Define.JobClass, SoulStoneUIInfo> m_uiInfoList;
	
	// Use this for initialization
	public void Init(FeatherShopWindow parent) {
		m_transform = transform;
		m_parentWindow = parent;
		
		m_selectedJobClass = Define.JobClass.None;
		m_wantedJobClass = Define.JobClass.None;
		m_useSoulStoneCount = 0;
		
		// UI
		m_uiInfoList = new Dictionary<Define.JobClass, SoulStoneUIInfo>();
		SoulStoneUIInfo ui_info;
		
		// Both the child names and the dictionary keys come from i, so the hierarchy must have
		// rows 1 to 6 and JobClass must accept those values.
		for(int i = 1; i <= 6; i++)
		{
			ui_info = new SoulStoneUIInfo();
			ui_info.soulstoneBtn = m_transform.FindChild("Select/SoulStone/" + i.ToString()).GetComponent<UIButton>();
			ui_info.haveCount = ui_info.soulstoneBtn.transform.FindChild("Count").GetComponent<UILabel>();
			
			ui_info.selectSprite = m_transform.FindChild("Select/Select_Ic/Check" + i.ToString()).GetComponent<UISprite>();
			
			ui_info.exchangeCount = m_transform.FindChild("Expression/" + i.ToString() + "/Count/Label").GetComponent<UILabel>();
			ui_info.exchangeBtn = m_transform.FindChild("Expression/" + i.ToString() + "/Btn").GetComponent<UIButton>();
			
			m_uiInfoList.Add((Define.JobClass)i, ui_info);
		}
		
		// 선택중인 소울스톤 정보 갱신용 UI
		m_selectedStoneName = m_transform.FindChild("Addition/Stone_Addition/Title1/Label_Check").GetComponent<UILabel>();
		m_selectedStoneImage = m_transform.FindChild("Addition/Stone_Addition/Stone_Bg/Select_IC").GetComponent<UISprite>();
		m_useStoneCountLabel = m_transform.FindChild("Addition/Stone_Addition/Count/Label").GetComponent<UILabel>();
		m_useFeatherCountlabel = m_transform.FindChild("Addition/Feather/Label").GetComponent<UILabel>();
		m_leftStoneCOuntLabel = m_transform.FindChild("Addition/Stone_Addition/Stone_Bg/Count").GetComponent<UILabel>();
		
		// Starts hidden. FeatherShopWindow shows it through SetActive(true) when the soul stone
		// tab is chosen.
		SetActive(false);
	}
	
	public void SetActive(bool b)
	{
		NGUITools.SetActive(m_transform.gameObject, b);
		
		// Showing always clears the selection and redraws, so reopening the tab or any parent
		// refresh drops a half-made choice.
		if(b)
		{
			ClearSelect();
			UpdateWindow();
		}
	}
	
	private void UpdateWindow()
	{
		// 소울스톤 Info
		ItemInvenData itemInven = Singleton<WorldData>.Instance.m_playerData.m_itemInvenData;
		
		foreach(var toUIdata in m_uiInfoList)
		{
			Define.JobClass jobClass = toUIdata.Key;
			SoulStoneUIInfo ui_info = toUIdata.Value;
			
			bool isSelect = jobClass.Equals(m_selectedJobClass) ? true : false;
			
			int curCount = itemInven.GetSoulStoneCount(jobClass);
			
			// A class can be picked as the source only when at least 2 of its stones are owned.
			ui_info.soulstoneBtn.isEnabled = (curCount >= SOULSTONE_CHANGE_RATE) ? true : false;
			ui_info.haveCount.text = itemInven.GetSoulStoneCount(jobClass).ToString();
			
			NGUITools.SetActive(ui_info.selectSprite.gameObject, isSelect);
			// Every class except the selected one becomes a target once the count is above zero.
			// After ClearSelect the count is 0, so all targets stay disabled.
			ui_info.exchangeBtn.isEnabled = !isSelect && m_useSoulStoneCount > 0;
			ui_info.exchangeCount.text = !isSelect ? m_useSoulStoneCount.ToString() : "0";
		}
		
		// 선택중인 소울스톤이 있는 경우 선택중인 소울스톤의 정보를 출력함.
		if(m_selectedJobClass.Equals(Define.JobClass.None))
		{
			m_selectedStoneName.text		= string.Empty;
			m_selectedStoneImage.spriteName = string.Empty;
			m_useStoneCountLabel.text		= "0";
			m_useFeatherCountlabel.text		= "0";
			m_leftStoneCOuntLabel.text		= string.Empty;
		}
		else
		{
			// Table index of the selected class's stone. For example, owning 7 with a count of 3
			// shows 6 used, 60 feathers and 1 left.
			int soulStoneIndex = 5200 + (int)m_selectedJobClass;
			InvenData invenData = itemInven.GetInvenItemByXmlIndex( soulStoneIndex );
			
			m_selectedStoneName.text		= invenData.itemData.name;
			m_selectedStoneImage.spriteName = invenData.itemData.icon;
			m_useStoneCountLabel.text		= (m_useSoulStoneCount * SOULSTONE_CHANGE_RATE).ToString();
			m_useFeatherCountlabel.text		= ((m_useSoulStoneCount * SOULSTONE_CHANGE_RATE) * SOULSTONE_CHANGE_PRICE).ToString();
			m_leftStoneCOuntLabel.text		= (invenData.Amount - (m_useSoulStoneCount * SOULSTONE_CHANGE_RATE)).ToString();
		}
	}
	
	public void OnClickSelectBtn1()		// 전사
	{
		SelectSoulStone(Define.JobClass.Warr);
	}
	
	public void OnClickSelectBtn2()		// 궁수
	{
		SelectSoulStone(Define.JobClass.Hunt);
	}
	
	public void OnClickSelectBtn3()		// 마법사
	{
		SelectSoulStone(Define.JobClass.Mage);
	}
	
	public void OnClickSelectBtn4()		// 이블나이트
	{
		SelectSoulStone(Define.JobClass.SoulNight);
	}
	
	public void OnClickSelectBtn5()		// 어쌔신
	{
		SelectSoulStone(Define.JobClass.Scout);
	}
	
	public void OnClickSelectBtn6()		// 프리스트
	{
		SelectSoulStone(Define.JobClass.Priest);
	}
	
	private void SelectSoulStone(Define.JobClass jobClass)
	{
		// Selecting needs enough feathers for one unit (20). Any selection, even the same class
		// again, resets the count to 0.
		if(Singleton<WorldData>.Instance.m_playerData.Feather < (SOULSTONE_CHANGE_RATE * SOULSTONE_CHANGE_PRICE))
		{
			MsgBox.show(LanguageManager.Instance.GetTextValue("code.596"));	// 깃털이 부족합니다.
		}
		else
		{
			m_selectedJobClass = jobClass;
			m_useSoulStoneCount = 0;
			
			UpdateWindow();
		}
	}
	
	// UI버튼에 연결된 이벤트 핸들러 함수들
	public void OnClickExchangeBtn1()	// 전사
	{
		ShowExchangePopup(Define.JobClass.Warr);
	}
	
	public void OnClickExchangeBtn2()	// 궁수
	{
		ShowExchangePopup(Define.JobClass.Hunt);
	}
	
	public void OnClickExchangeBtn3()	// 마법사
	{
		ShowExchangePopup(Define.JobClass.Mage);
	}
	
	public void OnClickExchangeBtn4()	// 이블나이트
	{
		ShowExchangePopup(Define.JobClass.SoulNight);
	}
	
	public void OnClickExchangeBtn5()	// 어쌔신
	{
		ShowExchangePopup(Define.JobClass.Scout);
	}
	
	public void OnClickExchangeBtn6()	// 프리스트
	{
		ShowExchangePopup(Define.JobClass.Priest);
	}
	
	private void ShowExchangePopup(Define.JobClass jobClass)
	{
		m_wantedJobClass = jobClass;
		// The popup names the target stone and the unit count, which is also the result amount
		// shown afterward.
		int soulStoneIndex = 5200 + (int)m_wantedJobClass;
		ItemData itemData = Singleton<XMLSingleton>.Instance.FindItemList(soulStoneIndex);
		
		string msg = JosaTranslator.Instance().Translate(
			string.Format(LanguageManager.Instance.GetTextValue("code.594"), itemData.name, m_useSoulStoneCount.ToString())
			);	// {0}(으)로 {1}개 만큼 변경 합니다. 진행하시겠습니까?
		
		// The accept and cancel handlers are called by method name on this object.
		MsgBox.show(msg, BtnType.TwoBTN, LanguageManager.Instance.GetTextValue("code.79"), 
					m_transform.gameObject, "AcceptChangeSoulStone", LanguageManager.Instance.GetTextValue("code.83"), m_transform.gameObject, "CancelChangeSoulStone");	// 예, 아니오
	}
	
	private void AcceptChangeSoulStone()
	{		
		MsgBox.closePopup();
		StartCoroutine(SendChangeSoulStone());
	}
	
	private void CancelChangeSoulStone()
	{
		MsgBox.closePopup();
	}
	
	private IEnumerator SendChangeSoulStone()
	{
		// Source and target indexes come from the stored classes. The amount sent is in stones,
		// which is units × 2.
		int materialIdx = 5200 + (int)m_selectedJobClass;
		int resultIdx = 5200 + (int)m_wantedJobClass;
		
		WWWForm form = new WWWForm();
		form.AddField("first"	, materialIdx);
		form.AddField("amount"	, m_useSoulStoneCount * SOULSTONE_CHANGE_RATE);
		form.AddField("second"	, resultIdx);

        ResponseData r = new ResponseData();        
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.OTHER_FEATHER_CHANGESOULSTONE, r, form, false));
        SimpleJSON.JSONNode info = r.node;
        int err = r.responseCode;

        if(r.isOK){
            if (err == 100)
            {
				// Reads the new totals and the inventory data indexes of the source and result
				// stones.
				int featherCnt		= info["FeatherCnt"].AsInt;
				int materialCnt		= info["FirstCnt"].AsInt;
				int resultCnt		= info["SecondCnt"].AsInt;
				int materialDataIdx	= info["FirstDataIndex"].AsInt;
				int resultDataIdx	= info["SecondDataIndex"].AsInt;
				
				// 유저정보 갱신
				PlayerData playerData = Singleton<WorldData>.Instance.m_playerData;
				// Feathers and both stone counts are overwritten with the server's totals rather
				// than adjusted. Afterward, the reward view reads m_useSoulStoneCount before
				// ClearSelect zeroes it. The parent redraw then calls SetActive(true) here, which
				// clears and redraws this panel again.
				playerData.Feather = featherCnt;
				playerData.m_itemInvenData.SetItemCount(materialDataIdx, materialIdx, materialCnt);
				playerData.m_itemInvenData.SetItemCount(resultDataIdx, resultIdx, resultCnt);
				
				// 연출.
				UIManager.UI.UI_ItemGachaInfoView.ShowItemGacha(resultIdx, m_useSoulStoneCount);
				
				// 변경이 끝났으므로 초기화.
				ClearSelect();
				
				// 갱신.
				m_parentWindow.UpdateWindow();
            } 
            else
            {
                // Codes other than 100 show an error popup. When isOK is false, nothing is shown.
                MsgBox.showBugMsg(r.url, r.responseCode);
            }            
        }
	}
	
	public void OnClickIncreaseOne()
	{
		// 버튼 1회 클릭
		int nextStoneCount = m_useSoulStoneCount + 1;		// 변경시켜볼 소울스톤의 개수
		// The limit is the whole units the owned stones allow. With 7 stones and 50 feathers the
		// limit is 3, but a third click needs 60 feathers, so the count stops at 2.
		int changeLimit = Singleton<WorldData>.Instance.m_playerData.m_itemInvenData.GetSoulStoneCount( m_selectedJobClass ) / SOULSTONE_CHANGE_RATE;
		if(	nextStoneCount <= changeLimit && (nextStoneCount * SOULSTONE_CHANGE_RATE) * SOULSTONE_CHANGE_PRICE <= Singleton<WorldData>.Instance.m_playerData.Feather)
		{
			m_useSoulStoneCount = nextStoneCount;
			
			UpdateWindow();
		}
	}
	
	public void OnClickIncreaseAll()
	{
		// 보유중인 소울스톤이 홀수 개인경우 나머지 소울스톤은 변경할 수 없음.
		int useFeatherLimit = Singleton<WorldData>.Instance.m_playerData.Feather / SOULSTONE_CHANGE_RATE / SOULSTONE_CHANGE_PRICE;
		int changeLimit = Singleton<WorldData>.Instance.m_playerData.m_itemInvenData.GetSoulStoneCount( m_selectedJobClass ) / SOULSTONE_CHANGE_RATE;
		
		m_useSoulStoneCount = useFeatherLimit <= changeLimit ? useFeatherLimit : changeLimit;
		
		UpdateWindow();
	}
	
	public void OnClickDecreaseOne()
	{
		// The count never drops below zero.
		if(m_useSoulStoneCount > 0)
		{
			m_useSoulStoneCount--;
			UpdateWindow();
		}
	}
	
	public void OnClickDecreaseAll()
	{
		m_useSoulStoneCount = 0;
		UpdateWindow();
	}
	
	/// <summary>
	/// Resets all three selection fields. Callers redraw afterward when needed.
	/// </summary>
	private void ClearSelect()
	{
		m_selectedJobClass = Define.JobClass.None;
		m_wantedJobClass = Define.JobClass.None;
		m_useSoulStoneCount = 0;
	}
}
