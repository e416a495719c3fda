/*
 * Draws one item slot from NGUI sprites and labels found as named children. ResetUI looks the
 * children up again through Init and blanks them. Both setSlotData overloads reach it first, then
 * fill back, icon, round, rank, count and strengthen from item data. SetActiveCountLabel uses the
 * cached count label, so it is called after setSlotData.
 */
using UnityEngine;

public class EventSlot : MonoBehaviour {

	private Transform m_Transform;
	private UISprite m_ImgBack;
	private UISprite m_ImgIcon;
	private UISprite m_ImgRound;
	private UISprite m_ImgRank;
	private UILabel  m_countLabel;
	private UILabel  m_strengthenLabel;
		
	public InvenData m_InvenData;

	private void Init()
	{
		m_Transform	    = transform;
		m_ImgBack 	    = m_Transform.FindChild("BackImg").GetComponent<UISprite>();
		m_ImgIcon 	    = m_Transform.FindChild("IconImg").GetComponent<UISprite>();
		m_ImgRound      = m_Transform.FindChild("RoundImg").GetComponent<UISprite>();
		m_ImgRank 	    = m_Transform.FindChild("RankImg").GetComponent<UISprite>();
		m_countLabel    = m_Transform.FindChild("CountLabel").GetComponent<UILabel>();
		m_strengthenLabel = m_Transform.FindChild("StrengthenLabel").GetComponent<UILabel>();
		
		m_ImgRank.transform.localPosition    = new Vector3(0.0f, -47.0f, 0.0f);
		m_countLabel.transform.localPosition = new Vector3(44f, -47f, 0f);
		
		m_InvenData = null;
	}

	public void ResetUI()
	{
		Init();
		
		m_ImgBack.spriteName 	  = "Empty";
		m_ImgIcon.spriteName 	  = "Empty";
		m_ImgRound.spriteName 	 = "Empty";
		m_ImgRank.spriteName 	  = "Empty";
		m_countLabel.text    	  = string.Empty;
		m_strengthenLabel.text    = string.Empty;
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	public void setSlotData(ItemData _itemData, int count, int strengthen = 0, float TranSize = 1.0f, bool b_isRank = true)
	{			
		ResetUI();
		
		// ResetUI does not undo this hiding, and the rank sprite is re-activated below whenever
		// value is above 0.
		if(!b_isRank)
		{
			m_ImgBack.gameObject.SetActive(false);
			m_ImgRank.gameObject.SetActive(false);
			m_ImgRound.gameObject.SetActive(false);
		}
		
		UIAtlas currentAtlas = Singleton<WorldData>.Instance.m_atlasData.GetAtlasByKind(_itemData.kind);
		
		// value 0 always uses Back_1; otherwise the value goes into the name, e.g. value 3 gives
		// Back_3, or Back_Make_3 for a made item.
		string Back			= _itemData.value == 0		     ? "Back_1" 	   : _itemData.b_isMakeItem == false  ? "Back_" + _itemData.value    : "Back_Make_" + _itemData.value;
		string _Atlas		= _itemData.icon;	
		string Round		= _itemData.b_isMakeItem == false ? "Round_Normal" : "Round_Make";

		m_ImgBack.spriteName = Back;
		m_ImgIcon.atlas = currentAtlas;
		m_ImgIcon.spriteName = _Atlas;
		m_ImgIcon.MakePixelPerfect();
		m_ImgRound.spriteName = Round;
		m_ImgRank.spriteName = setRank(_itemData.value, _itemData.b_isMakeItem);
		m_ImgRank.MakePixelPerfect();
		
		NGUITools.SetActive(m_ImgRank.gameObject, _itemData.value > 0);
		
		// Items with overLap 0 show no count, whatever count is passed.
		m_countLabel.text = _itemData.overLap.Equals(0) 	? string.Empty : count.ToString();
		
		m_strengthenLabel.text = strengthen == 0            ? string.Empty : "+ " + strengthen.ToString();
		
		// TranSize scales the whole slot uniformly.
		m_Transform.localScale = new Vector3(TranSize, 	TranSize, TranSize);
	}
	
	public void setSlotData(InvenData _InvenData, float TranSize = 1.0f, bool b_isRank = true)
	{ 	
		// A null entry leaves the slot blank.
		if(_InvenData == null)	
		{
			ResetUI();
			return;
		}
		
		setSlotData(_InvenData.itemData, _InvenData.Amount, _InvenData.Strengthen, TranSize, true );
	}
	
	private string setRank(int value, bool b_isMake)
	{
		// e.g. value 2 gives Rank02, or Rank02_make for a made item; the 0 is fixed, so value 12
		// gives Rank012.
		return b_isMake == false ? "Rank0" + value : "Rank0" + value + "_make";
	}

	private void UpdateUI()
	{
		Debug.LogWarning("UI정보 갱신해준다.");	
	}
	
	public void SetActiveCountLabel(bool b)
	{
		NGUITools.SetActive(m_countLabel.gameObject, b);
	}
}
