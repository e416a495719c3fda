/*
 * Runs the combo skill book popup and the level-up flow for combo skills. Show registers the popup
 * with BackgroundManager, builds one list row per combo skill definition and shows the unlocked
 * count. A level-up request from a row button checks gold and skill stones locally, then stores
 * its choice in the select fields and opens a confirm dialog. The dialog is given this object and
 * the name SkillUpAPI, and SkillUpAPI reads those fields. The fields must be filled by
 * SkillLevelUp before SkillUpAPI runs, and are cleared after a reply.
 */
using GameUtils;
using SimpleJSON;
using SmartLocalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class ComboSkillBookManager : Singleton<ComboSkillBookManager>
{
	private readonly int DIA_AMOUNT = 5;
	public GameObject popup;
	public SkillBookListPopulator ListPopulator;
	public ComboSkillRewardPanel reward;
	public UILabel lbCount;
	SkillBookItemLevelUpBtn selectedItem;
	int selectSkillStoneDbIdx;
	int selectSkillStoneXmlIdx;
	int selectSkillStoneCnt;
	int selectSkillIndex;

	bool isInited = false;
	UIInfo m_uiinfo = new UIInfo();

	/// <summary>
	/// Fills the one shared m_uiinfo instance and returns that same instance, so every call
	/// overwrites the previous values.
	/// </summary>
	public UIInfo setData( GameObject go, string layer, string title, GameObject target, string functionName,bool showType)
	{
		m_uiinfo.m_UIObject = go;
		m_uiinfo.m_UILayername = layer;
		m_uiinfo.m_UITitle = title;
		m_uiinfo.m_Target = target;
		m_uiinfo.m_functionName = functionName;
		m_uiinfo.b_showBackground = showType;
		
		return m_uiinfo;
	}

	void Start()
	{
	}

	public void OnClickBookBtn()
	{
		Show();
	}

	public void OnClickPetColection() 
	{ 
		Close();
	}

	public void Show()
	{
		// The collection object is hidden before the book opens, and Close does not turn it back
		// on.
		EventCollection.Instance.GO_Collect.SetActive(false);

		// "Close" is passed by name together with this game object, so the background entry refers
		// back to Close.
		m_uiinfo = setData(popup, Define.Define.layer_WINDOW, LanguageManager.Instance.GetTextValue("code.538"), this.gameObject, "Close", true);
		BackgroundManager.SetdicBS(m_uiinfo, false, true);
		popup.SetActive(true);
		
		InitUI();
		CheckTurnOnCount();
	}

	void  Close()
	{
		popup.SetActive(false);

		BackgroundManager.RemoveDicBS();
	}

	void InitUI()
	{
		// Only the count matters here, because the populator hands each row its index and the
		// strings are placeholders. For example, 3 definitions give "No.0", "No.1" and "No.2".
		ArrayList dataList = new ArrayList();
		for(int i=0;i<XMLSingleton.Instance.SkillComboDataList.Count;i++)
		{
			string dummy = "No."+i;
			dataList.Add( dummy );
		}
	
		ListPopulator.InitTableView( dataList );
	}

	void CheckTurnOnCount()
	{
		// Shows unlocked over total, for example "4 / 12".
		lbCount.text = Singleton<WorldData>.Instance.m_playerData.m_comboSkillData.GetCount()+" / "+XMLSingleton.Instance.SkillComboDataList.Count;
	}

	public void SkillLevelUp( SkillBookItemLevelUpBtn btn)
	{

		// The button is kept so SkillUpAPI can call Init on it and redraw its level and costs
		// after the server replies.
		this.selectedItem = btn;
		if( selectedItem != null )
		{
			this.SkillLevelUp( selectedItem.SkillIndex , selectedItem.level ,selectedItem.money,selectedItem.stoneIdx,selectedItem.stoneCount );
		}
	}

	public void SkillLevelUp( int in_skillIndex , int in_level , int in_money ,int in_skillStoneIdx,int in_skillStoneCount)
	{

		PlayerData pd = Singleton<WorldData>.Instance.m_playerData;
		
		// Gold is checked before stones, so a player short of both sees only the gold message.
		if( pd.Gold < in_money ){

			MsgBox.show( LanguageManager.Instance.GetTextValue("code.177") ,"null");
			return;
		}

		InvenData Iv = pd.m_itemInvenData.GetInvenItemByXmlIndex( in_skillStoneIdx );
		if( Iv == null || Iv.Amount < in_skillStoneCount ){

			MsgBox.show( LanguageManager.Instance.GetTextValue("code.270") ,"null");
			return;
		}

		string msg = LanguageManager.Instance.GetTextValue("code.13");

		selectSkillIndex = in_skillIndex;
		selectSkillStoneCnt = in_skillStoneCount;
		// The inventory entry's own index is kept for SetRemoveItem, while the item-table index is
		// kept separately.
		selectSkillStoneDbIdx = Iv.DataIndex;
		selectSkillStoneXmlIdx = in_skillStoneIdx;

		MsgBox.show( msg ,BtnType.TwoBTN , LanguageManager.Instance.GetTextValue("code.79"),gameObject, "SkillUpAPI" ,MsgBox.LABEL ,MsgBox.instance.gameObject, MsgBox.FUNC_NAME, "null");
		
	}

	public IEnumerator SkillUpAPI(){
		
		Debug.Log("GetNewTurnOnRewardFromServer:");
		
		WWWForm form = new WWWForm();
		// Only the skill index is sent, and the server returns the new gold and strengthen values.
		form.AddField("div",selectSkillIndex);

		ResponseData r = new ResponseData();
		yield return NetworkConnect.Instance.StartCoroutine(NetworkConnect.Instance.nExecute(netURL.OTHER_LINKSKILLSTRENGTHEN ,r,form ));
		
		JSONNode res = r.node;
		int err = r.responseCode;
		if( r.isOK )
		{
			// On code 100 the server's gold and strengthen values replace the local ones, and the
			// spent stones are removed from the inventory record chosen earlier.
			if( err == 100 )
			{
				PlayerData pd = Singleton<WorldData>.Instance.m_playerData;
				pd.Gold = res["GarmunMoney"].AsInt;
				BackgroundManager.CHANGE =true;
				pd.m_itemInvenData.SetRemoveItem(selectSkillStoneDbIdx, selectSkillStoneCnt );
				pd.m_comboSkillData.SetStrengthen( selectSkillIndex  , res["Strengthen"].AsByte );
				MsgBox.show( LanguageManager.Instance.GetTextValue("code.269") ,"null");
		
			}
			else  if( err == 856 )
			{
				MsgBox.show( LanguageManager.Instance.GetTextValue("code.270") ,"null");
			}
			else if( err == 857 )
			{
				MsgBox.show( LanguageManager.Instance.GetTextValue("code.177") ,"null");
			}
			else
			{
				
				MsgBox.showBugMsg( r.url , r.responseCode);
				
			}

			// This runs for every response code once r.isOK is true. It redraws the row button and
			// zeroes the stored selection.
			selectedItem.Init();
			selectSkillStoneDbIdx = 0;
			selectSkillStoneCnt = 0;
			selectSkillIndex = 0;
			selectSkillStoneXmlIdx = 0;
		}

	}

}
