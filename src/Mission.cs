/*
 * Drives lobby tutorial missions. MissionManager exposes a static Instance from Start until
 * OnDestroy, and addMission fills and activates pooled buttons from btnList. Each MissionBtn
 * carries a dungeon ID, reward data and text. SetData copies a button's data into the popup's
 * three reward items, description and enter button, then Show opens the window through
 * BackgroundManager. Enter closes it, stores the dungeon as the current one and opens the dungeon
 * UI that matches its map kind.
 */
using System;
using UnityEngine;

public class MissionManager : MonoBehaviour
{
	public static MissionManager Instance;
	public GameObject[] btnList;
	public GameObject window;
	
	public MissionTutorialItem item1;
	public MissionTutorialItem item2;
	public MissionTutorialItem item3;
	public UILabel lbMissionDesc;
	public Int16 dungeonID;
	
	public GameObject EnterBtn;
	public GameObject back;

	void Start()
	{
		Instance = this;
		NewTutorialManger.checkReward( (uint)Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex, TutorialType.lobby );
	}
	void OnDestroy()
	{
		Instance = null;
	}
	public GameObject addMission( int map_idx, uint rewardTutoUID, string missionText, bool isGroupDun = false )
	{
		// Map index 0 means no mission, so nothing is added.
		if( map_idx == 0 ) return null;
		WorldMapData data = Singleton<XMLSingleton>.Instance.FindWorldMapData( map_idx );
		int NextDunIndex = Singleton<XMLSingleton>.Instance.GetNextDunIndex( Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex );
		// 0이면 클리어 안한 상태 
		if( NextDunIndex != 0)
		{
			WorldMapData NextData = Singleton<XMLSingleton>.Instance.FindWorldMapData(NextDunIndex);
		
			// A mission whose group lies beyond the next dungeon's group is not offered yet; when
			// no next dungeon is found the check is skipped.
			if(data.MLT_Group > NextData.MLT_Group )
			{
				return null;
				
			}
		}
		
		
		GameUtils.GameDebug.Log( "into addmision :"+map_idx + "/" + rewardTutoUID);
			
		NewTutorialRewData rewardData; 
		if( Singleton<XMLSingleton>.Instance.dic_NewTutorialRew.TryGetValue( rewardTutoUID, out rewardData ) )
		{
			// Uses the first inactive button in the pool. If that button already carries the same
			// reward ID, it is returned as it is, still inactive.
			for( int i=0; i<btnList.Length; i++ )
			{
				GameObject btn = btnList[i];
				if( btn != null && btn.activeInHierarchy == false )
				{
					if( btn.GetComponent<MissionBtn>().rewardID == rewardTutoUID ) 
						return btn;
					
					btn.GetComponent<MissionBtn>().set( (Int16)map_idx, rewardData, missionText, rewardTutoUID );
					

					btn.SetActive( true );
					
					BackgroundQuest.b_update = true;
					return btn;
				}
			}
		}
		else
		{
			Debug.LogError( "미션 시작이 호출되었는데 그 그룹의 보상이 없음:"+rewardTutoUID );
		}

		return null;		
	}
	
	public void setData( NewTutorialRewData data, string missionText, Int16 in_dungeonID  )
	{
		
	
		
		if(data == null)
		{
			GameUtils.GameDebug.Log("NewTutorialRewData data" );
			return;	
		}
			GameUtils.GameDebug.Log("setData:"+data+","+missionText+","+in_dungeonID );
		
		item1.setData( data.TT_Reward1, data.TT_R_Index1, data.TT_amount1);
		item2.setData( data.TT_Reward2, data.TT_R_Index2, data.TT_amount2);
		item3.setData( data.TT_Reward3, data.TT_R_Index3, data.TT_amount3 );
		
		// Counts the non-zero reward types to centre the used items: one at 0, two at ±50, and
		// three at -105, 0 and 105. Unused items hide themselves through setData with type 0.
		int itemCount = 0;
		if( data.TT_Reward1 != 0) itemCount++;
		if( data.TT_Reward2 != 0) itemCount++;
		if( data.TT_Reward3 != 0) itemCount++;
		
		switch( itemCount )
		{
		case 1:
			item1.transform.localPosition = new Vector3( 0f, 0f, 0f );
			break;
		case 2:
			item1.transform.localPosition = new Vector3( -50f, 0f, 0f );
			item2.transform.localPosition = new Vector3(  50f, 0f, 0f );
			break;
		case 3:
			item1.transform.localPosition = new Vector3( -105f, 0f, 0f );
			item2.transform.localPosition = new Vector3(  0f, 0f, 0f );
			item3.transform.localPosition = new Vector3( 105f, 0f, 0f );
			break;
		default:
			break;
		}
	
		lbMissionDesc.text = missionText;
		
		dungeonID = in_dungeonID;
		// The enter button is hidden and the background shortened when the dungeon is more than
		// one past the last cleared one. For example, with the last clear at 5, dungeon 7 gives
		// 5+1-7 = -1, so it is hidden, while dungeon 6 gives 0, so it is shown.
		if(Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex +1 - dungeonID < 0){
			back.GetComponent<UISprite>().height = 350;
			EnterBtn.SetActive(false);
		}else{
			back.GetComponent<UISprite>().height = 426;
			EnterBtn.SetActive(true);
			// Points the button's message target at this object.
			EnterBtn.GetComponent<UIButtonMessage>().target = this.gameObject;
		}
		// Refits the background collider after its height change.
		back.GetComponent<UISprite>().ResizeCollider();
		
	}
	
	public void SetData( GameObject obj )
	{
		MissionBtn missionBtn = obj.GetComponent<MissionBtn>();
		if( missionBtn )
		{
			setData( missionBtn.data, missionBtn.Message, (Int16)missionBtn.dungeonID );
			Show();
		}
	}
	
	public GameObject findMissionButton( int in_dungeonID )
	{
		GameUtils.GameDebug.Log("findMoveableButton:"+in_dungeonID);
		for( int i=0; i<btnList.Length; i++ )
		{
			GameObject btn = btnList[i];
			// Only active buttons are searched; the first match is returned.
			if( btn != null && btn.activeInHierarchy && btn.GetComponent<MissionBtn>().dungeonID == in_dungeonID )
			{
				return btn;
			}
		}
		return null;		
	}
	public void Show()
	{
		// Registers the window with BackgroundManager, passing this object and the name "Close".
		UIInfo ui = new UIInfo(this.window, Define.Define.layer_WINDOW, string.Empty, this.gameObject, "Close", false);
		BackgroundManager.SetdicBS(ui, false, true);
	}
	
	public void Close()
	{
		window.SetActive( false );
		BackgroundManager.RemoveDicBS();
	}
	public void Enter()
	{
		Close();
		
		// The global dungeon index, start mode and player's current dungeon are all set before the
		// dungeon UI opens.
		Global.DungeonIndex = this.dungeonID;
		DungeonGlobal.gLastStart = Define.DUNGEON_START.RESTART;
		Singleton<WorldData>.Instance.m_playerData.NowDunIndex = this.dungeonID;
	
		WorldMapData data = Singleton<XMLSingleton>.Instance.FindWorldMapData( this.dungeonID );
		// Only map kinds 1 and 3 open a dungeon UI; any other kind just logs.
		if(data.MLT_Kind == 1){
			EventDungeon._EventDungeon.TutorialToDungeonUI();
		}else if(data.MLT_Kind == 3){
			EventDungeon._EventDungeon.NorthLandSelectPopupOpen();
		}else {
			GameUtils.GameDebug.Log("worldmapData is null "+ this.dungeonID);
		}	
	}
}

public class MissionBtn : MonoBehaviour {

	public int dungeonID;
	public NewTutorialRewData data;

	public string Message;
	public uint rewardID;
			
	public void clear()
	{
		dungeonID = 0;
		data = null;
		Message = string.Empty;
		rewardID = 0;
	}

	public void set(int in_dungeonID, NewTutorialRewData in_data, string in_message, uint in_rewardID)
	{
		dungeonID = in_dungeonID;
		data = in_data;
		Message = in_message;
		rewardID = in_rewardID;
	}
}
public class MissionTutorialItem : MonoBehaviour 
{
	public GameObject spItem;
	public UISprite spRank;
	
	public UISprite spPet;
	public void setData( int type, int itemID, int amount )
	{
		
		// Type 0 hides this reward slot and returns before any ChildIndex data is written.
		if(type == 0)
		{
			this.gameObject.SetActive(false);
			return ;
		}
		GameObject childGameObject = spItem;
		switch( type )
		{//(8종류 입니다)(1= 아이템,2=펫,3=보석,4=변신,5=머리,6=코스튬,7=머리코스튬, 8 파편)
			case 1:
				ItemData itemData = Singleton<XMLSingleton>.Instance.FindItemList(itemID);
				// A failed lookup logs and returns early, leaving the slot's visibility and
				// ChildIndex data as they were.
				if( itemData == null )
				{
					Debug.LogError("MissionTutorialItem.setdata error not found ItemData:"+itemID);
					return;
				}
				spItem.transform.FindChild("Slot").GetComponent<EventSlot>().setSlotData(itemData, amount, 0, 1f, true );
				spItem.gameObject.SetActive( true );
				spPet.gameObject.SetActive(false);
				spRank.gameObject.SetActive(false);
				
				break;
			case 2:
				PetData petData = Singleton<XMLSingleton>.Instance.FindPetList((Int16)itemID);
				if( petData == null )
				{
					Debug.LogError("MissionTutorialItem.setdata error not found PetData:"+itemID);
					return;
				}
				spPet.atlas = Singleton<WorldData>.Instance.m_atlasData.ATLAS_CREATURE;
				spPet.spriteName = petData.Cre_Icon;
				spPet.gameObject.SetActive(true);
				childGameObject = spPet.gameObject;
				spItem.gameObject.SetActive( false);
				spRank.spriteName = UIManager.CreatureRank(petData.Cre_Value);
				spRank.MakePixelPerfect();
				spRank.gameObject.SetActive(true);
			
				break;
		}		
		
		// The ChildIndex kind is the type minus one, so items store 0 and pets store 1, on
		// whichever object is currently shown.
		childGameObject.GetComponent<ChildIndex>().SetData( itemID, 0, (byte)(type-1) );

		this.gameObject.SetActive( true );
	}
}
