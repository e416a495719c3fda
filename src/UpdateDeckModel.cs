/*
 * Mirrors the player's current deck, held in the WorldData singleton, into four slot objects, and
 * fills a detail card for whichever slot is selected. Deck server calls run as coroutines through
 * NetworkConnect. On response code 100 they update the local DeckData and redraw through
 * UpdateDeckUI, which then picks a slot and hands it to LoadDeckModel. The static flags DeckAble
 * and DeckSwitch are armed by DeckRegister and DeckMove. They turn the next LoadDeckModel call
 * into a register or move request instead of a display. Temp holds the selected slot object,
 * shared with the other methods and with outside code.
 */
#region NameSpace
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using SimpleJSON;
using GameUtils;
using Define;
#endregion
/// <summary>
/// The live instance is published through the static _UpdateDeckModel, set in Awake and cleared in
/// OnDestroy. Only one instance is tracked at a time: the last one to wake.
/// </summary>
public class UpdateDeckModel : MonoBehaviour {

#region Inspector

#region System
	/// <summary>
	/// Static handle to the live instance. Other components use it to call into the deck panel
	/// without holding an inspector reference.
	/// </summary>
	public static UpdateDeckModel _UpdateDeckModel;
	/// <summary>
	/// Used only in LoadDeckModel's character branch, to call OnCharDetailView. Everywhere else the
	/// inventory is reached through the static UpdateCreatureInven._UpdateCreatureInven.
	/// </summary>
	public UpdateCreatureInven m_UpdateCreatureInven;
#endregion

#region ETC
	
#endregion

#region Btn
	/// <summary>
	/// The four slot objects for deck positions 1 to 4. Each must carry InvenItemData, Cre_Status
	/// and CreaturePosition components and the children Icon, Level, Rank and Str. SetDeckUI reads
	/// all of these without null checks.
	/// </summary>
	public GameObject img_deck1;
	public GameObject img_deck2;
	public GameObject img_deck3;
	public GameObject img_deck4;
#endregion

#region List
	/// <summary>
	/// Built in Awake in position order 1 to 4. getCharSlot and getCretureSlot scan it, so they
	/// need Awake to have run first.
	/// </summary>
	private List<GameObject> listDeck;
#endregion

#region GameObject

#region ExpendCard
	/// <summary>
	/// Root of the detail card. LoadDeckModel finds its parts by child path under CardInfo,
	/// StatueInfo and ItemInfo.
	/// </summary>
	public GameObject ExpendCard;
#endregion

#region Static
	/// <summary>
	/// Holds "char" when the character slot is selected, or else the selected pet's data index as
	/// text. OnClickItemEquip treats an empty value as an error. DeckSwitchingAPI sends this value
	/// as pos_kind.
	/// </summary>
	public static string EquipObjType = string.Empty;
	/// <summary>
	/// Armed by DeckRegister. While true, LoadDeckModel registers the clicked creature into the
	/// tapped slot, and UpdateDeckUI skips its selection step. Every branch of that register path
	/// sets it back to false, so one tap uses it up.
	/// </summary>
	public static bool DeckAble = false;
	/// <summary>
	/// Armed by DeckMove. LoadDeckModel checks DeckAble first, so a pending register wins if both
	/// flags are set. The flag is cleared after the switching request finishes.
	/// </summary>
	public static bool DeckSwitch = false;
    /// <summary>
    /// The currently selected slot object, or null when no slot is selected. UpdateDeckUI resets it
    /// on each redraw, and OnDestroy clears it along with the instance handle.
    /// </summary>
    public static GameObject Temp = null;
	/// <summary>
	/// Slot position, 1 to 4, captured by DeckMove from the selected slot's CreaturePosition. It is
	/// sent later as pos_no1 in DeckSwitchingAPI.
	/// </summary>
	private static int OriginalPosition = 0;
#endregion

#endregion

#region Toggle GameObject
	/// <summary>
	/// The tab toggles for decks 1 to 3. OnEnable and OnDeckChange recolor their "Label" children
	/// to mark the active deck.
	/// </summary>
	public UIToggle Btn_Deck1;
	public UIToggle Btn_Deck2;
	public UIToggle Btn_Deck3;
#endregion

#region UIObject
	/// <summary>
	/// Highlight object that LoadDeckModel reparents under the selected slot.
	/// </summary>
	public GameObject TeamLine;
#endregion
#endregion

#region Private
    /// <summary>
    /// Set when this panel's parent is named "Panel(DungeonEnter)". LoadDeckModel reads it and
    /// resets it to false.
    /// </summary>
    private bool b_enterdungeon;
    /// <summary>
    /// A single instance that setData reuses. Each call overwrites its fields and returns the same
    /// object, so a caller holding an earlier result sees the new values.
    /// </summary>
    private UIInfo m_uiinfo = new UIInfo();
    /// <summary>
    /// Label colors for the active tab and the inactive tabs, used by SetButtonColor.
    /// </summary>
    private readonly Color PressColor = new Color(1f, 0.78f, 0.22f);
    private readonly Color DefaultColor = new Color(0.27f, 0.15f, 0.12f);

#endregion

#region public method
    /// <summary>
    /// Copies the six arguments into the shared m_uiinfo and returns it. There is no validation;
    /// null objects or strings are stored as given.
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
	/// <summary>
	/// Each flag picks PressColor or DefaultColor for one tab label. OnEnable passes exactly one
	/// true, matching the current deck.
	/// </summary>
	private void SetButtonColor(bool b1, bool b2, bool b3) {
		Btn_Deck1.transform.FindChild("Label").GetComponent<UILabel>().color = b1 ? PressColor : DefaultColor;
		Btn_Deck2.transform.FindChild("Label").GetComponent<UILabel>().color = b2 ? PressColor : DefaultColor;
		Btn_Deck3.transform.FindChild("Label").GetComponent<UILabel>().color = b3 ? PressColor : DefaultColor;
	}
    
    /// <summary>
    /// Redraws the slots first, then syncs the tab with CurDeckNum. A deck number outside 1 to 3
    /// leaves the toggles as they are. The sync is skipped if any toggle is unassigned, so the
    /// panel still works without tabs.
    /// </summary>
    void OnEnable () {
        UpdateDeckUI();
		if (Btn_Deck1 != null && Btn_Deck2 != null && Btn_Deck3 != null) {
			int curDeck = Singleton<WorldData>.Instance.m_playerData.m_deckData.CurDeckNum;
			switch (curDeck) {
				case 1: Btn_Deck1.value = true; SetButtonColor(true, false, false); break;
				case 2: Btn_Deck2.value = true; SetButtonColor(false, true , false); break;
				case 3: Btn_Deck3.value = true; SetButtonColor(false, false, true ); break;
				default:  break;
			}
		}
    }
	/// <summary>
	/// Runs before OnEnable. It publishes the instance and builds listDeck from the four slot
	/// references, which must already be assigned in the inspector.
	/// </summary>
	void Awake () {
		_UpdateDeckModel = this;
		listDeck = new List<GameObject> () {
			img_deck1, img_deck2, img_deck3, img_deck4};
    }
    /// <summary>
    /// Static fields outlive this object. Clearing both here keeps other code from reaching a
    /// destroyed panel or a destroyed slot through them.
    /// </summary>
    void OnDestroy() {
        _UpdateDeckModel = null;
        Temp = null;
    }

	/// <summary>
	/// Posts deck_no and waits for the reply. Only when isOK is true and the code is 100 does it
	/// rewrite the local character and deck data for positions 1 to 4, then redraw. Any other
	/// outcome leaves local data unchanged and shows nothing.
	/// </summary>
	public IEnumerator DeckInfoAPI(int decknum) {
		WWWForm form = new WWWForm();
		// Deck number 0 is sent as deck 1. For example, DeckInfoAPI(0) requests deck_no=1, and the
		// local data for deck 1 is updated.
		if( decknum == 0 ) {
			decknum = 1;
		}
		form.AddField("deck_no", decknum);

		ResponseData r = new ResponseData();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.DECK_GETDECKSTAT, r, form));
		JSONNode node = r.node;
		int err = r.responseCode;
		
		if (r.isOK && err == 100)
		{
            CharacterData cd = Singleton<WorldData>.Instance.m_playerData.m_charData;
            // The selection is dropped before the data is rewritten, so the redraw at the end
            // chooses a slot from the fresh data.
            Temp = null;

			// Each posN_info string decides that position. "char" means the character stands
			// there, "0" means the position is empty, and any other value is passed whole to
			// SetCurDeckData. A null string leaves that position untouched.
			string pos1	= node["pos1_info"];      
			string pos2 = node["pos2_info"];      
			string pos3 = node["pos3_info"];      
			string pos4 = node["pos4_info"];

			///pos_1 만 하거나 1,2만하거나 다하거나 등등 비지니스 로직이 다르기때문에 4개를 돌려야한다. --]]]
			CharacterData charData = Singleton<WorldData>.Instance.m_playerData.m_charData;
			DeckData deckData = Singleton<WorldData>.Instance.m_playerData.m_deckData;

			if (pos1 != null ) {
				switch (pos1) {
				// The character's data is stored with its position, and the deck slot is emptied
				// so no creature shares it. If several positions say "char", the last one handled
				// sets DungeonInCharacter.Pos.
				case "char":		charData.SetCurCharData(decknum, node, 1);	deckData.SetCurDeckEmpty(1);	DungeonInCharacter.Pos = 1;  break;
				case "0":			deckData.SetCurDeckEmpty(1);	break;
				default:			deckData.SetCurDeckData(1, node["pos1_info"]);	break;
				}
			}

			if (pos2 != null ) {
				switch (pos2) {
				case "char":		charData.SetCurCharData(decknum, node, 2);	deckData.SetCurDeckEmpty(2);	DungeonInCharacter.Pos = 2;	break;
				case "0":			deckData.SetCurDeckEmpty(2);	break;
				default:			deckData.SetCurDeckData(2, node["pos2_info"]);	break;
				}
			}

			if (pos3 != null ) {
				switch (pos3) {
				case "char":		charData.SetCurCharData(decknum, node, 3);	deckData.SetCurDeckEmpty(3);	DungeonInCharacter.Pos = 3; break;
				case "0":			deckData.SetCurDeckEmpty(3);	break;
				default:			deckData.SetCurDeckData(3, node["pos3_info"]);	break;
				}
			}

			if (pos4 != null ) {
				switch (pos4) {
				case "char":		charData.SetCurCharData(decknum, node, 4);	deckData.SetCurDeckEmpty(4);	DungeonInCharacter.Pos = 4; break;
				case "0":			deckData.SetCurDeckEmpty(4);	break;
				default:			deckData.SetCurDeckData(4, node["pos4_info"]);	break;
				}
			}

			// The redraw runs only on success and picks the selection again from the new data.
			UpdateDeckUI();   
		}
	}
	/// <summary>
	/// Fills each position's slot in a fixed order of checks. The character's DECKPOS comes first
	/// and gives status 1. A nonzero RobbyCreatureDataIndex gives a pet with status 2. Anything
	/// else is empty with status 0. A null DeckInfo leaves that slot as it was. Unless a register
	/// is pending, it then chooses which slot to show.
	/// </summary>
	public void UpdateDeckUI() {
		PlayerData playerData = Singleton<WorldData>.Instance.m_playerData;
        CharacterData charData = playerData.m_charData;
    	CharJobData charJob = charData.GetCurJobData();
		DeckData deckData = playerData.m_deckData;
        // Temp is set again only for the character's slot. After the four checks it is either that
        // slot or null.
        Temp = null;

        DeckInfo deck1 = deckData.GetCurDeckInfo(1);
        DeckInfo deck2 = deckData.GetCurDeckInfo(2);
        DeckInfo deck3 = deckData.GetCurDeckInfo(3);
        DeckInfo deck4 = deckData.GetCurDeckInfo(4);

        if (deck1 != null)
        {
			// The character check comes before the creature check. The DECKPOS slot shows the
			// character even if its DeckInfo still names a creature.
			if (charData.DECKPOS.Equals(1)) {
				SetDeckCharUI(img_deck1, 1, charJob, 1);
				Temp = img_deck1;
			} else if (!deck1.RobbyCreatureDataIndex.Equals(0)) {
	            SetDeckPetUI(img_deck1, 1, deck1, 2);
			} else {
	            SetDeckEmptyUI(img_deck1, 1, 0);
			}
        }

        if (deck2 != null) {
        	if (charData.DECKPOS.Equals(2)) {
				SetDeckCharUI(img_deck2, 2, charJob, 1);
				Temp = img_deck2;
			} else if (!deck2.RobbyCreatureDataIndex.Equals(0)) {
	            SetDeckPetUI(img_deck2, 2, deck2, 2);
			} else {
	            SetDeckEmptyUI(img_deck2, 2, 0);
			}
        }

        if (deck3 != null) {
        	if (charData.DECKPOS.Equals(3)) {
				SetDeckCharUI(img_deck3, 3, charJob, 1);
				Temp = img_deck3;
        	} else if (!deck3.RobbyCreatureDataIndex.Equals(0)) {
	            SetDeckPetUI(img_deck3, 3, deck3, 2);
			} else {
	            SetDeckEmptyUI(img_deck3, 3, 0);
			}
        }

        if (deck4 != null) {
        	if (charData.DECKPOS.Equals(4)) {
				SetDeckCharUI(img_deck4, 4, charJob, 1);
				Temp = img_deck4;
        	} else if (!deck4.RobbyCreatureDataIndex.Equals(0)) {
	            SetDeckPetUI(img_deck4, 4, deck4, 2);
			} else {
	            SetDeckEmptyUI(img_deck4, 4, 0);
			}
        }

        // When no creature is clicked (index 0), or the panel sits under the dungeon-enter parent,
        // the character slot held in Temp is shown. Otherwise a clicked index equal to a slot's
        // _ItemIndex selects that slot. For example, if ClickCreatureIndex is 57 and img_deck3
        // holds 57, img_deck3 becomes Temp and is shown.
        if (!DeckAble) {
			if ( UpdateCreatureInven.ClickCreatureIndex == 0 )
			{
				if (transform.parent.name == "Panel(DungeonEnter)") {
					b_enterdungeon = true;
				}
				// If Temp is still null here, with neither flag set, LoadDeckModel takes its null
				// branch. That branch truncates the deck on the server and reloads it.
				StartCoroutine (LoadDeckModel (Temp));
			}
			else if ( transform.parent.name == "Panel(DungeonEnter)") {
				b_enterdungeon = true;
				StartCoroutine (LoadDeckModel (Temp));
			}
			else if (UpdateCreatureInven.ClickCreatureIndex == img_deck1.GetComponent<InvenItemData>()._ItemIndex) {
				Temp = img_deck1;
				StartCoroutine(LoadDeckModel(Temp));
			}
			else if (UpdateCreatureInven.ClickCreatureIndex == img_deck2.GetComponent<InvenItemData>()._ItemIndex) {
				Temp = img_deck2;
				StartCoroutine(LoadDeckModel(Temp));
			}
			else if (UpdateCreatureInven.ClickCreatureIndex == img_deck3.GetComponent<InvenItemData>()._ItemIndex) {
				Temp = img_deck3;
				StartCoroutine(LoadDeckModel(Temp));
			}
			else if (UpdateCreatureInven.ClickCreatureIndex == img_deck4.GetComponent<InvenItemData>()._ItemIndex) {
				Temp = img_deck4;
				StartCoroutine(LoadDeckModel(Temp));
			}
			else if (UpdateCreatureInven.ClickCreatureIndex != img_deck1.GetComponent<InvenItemData>().ItemIndex && UpdateCreatureInven.ClickCreatureIndex != img_deck2.GetComponent<InvenItemData>().ItemIndex && UpdateCreatureInven.ClickCreatureIndex != img_deck3.GetComponent<InvenItemData>().ItemIndex && UpdateCreatureInven.ClickCreatureIndex != img_deck4.GetComponent<InvenItemData>().ItemIndex) {
				StartCoroutine(LoadDeckModel(Temp));
			}
        }
    }
    
    /// <summary>
    /// Looks up the pet by the slot's RobbyCreatureDataIndex. The icon comes from its pet data, and
    /// the rank sprite is chosen from Cre_Value. The data index is written to the slot so later
    /// clicks can be matched against it.
    /// </summary>
    private void SetDeckPetUI(GameObject obj, byte pos, DeckInfo deckInfo, int creStatus) {
        PetItem petItem = Singleton<WorldData>.Instance.m_playerData.m_petInvenData.GetPetByDataIndex(deckInfo.RobbyCreatureDataIndex);

        string icon = petItem.petData.Cre_Icon;
        string rankIcon = UIManager.CreatureRank(petItem.petData.Cre_Value);
        int dataIndex = deckInfo.RobbyCreatureDataIndex;
        int level = petItem.Level;
        int strength = petItem.Strengthen;

        SetDeckUI(obj, pos, icon, rankIcon, dataIndex, level, strength, creStatus);
    }
    /// <summary>
    /// The character is stored with data index 0. That matches ClickCreatureIndex 0, which
    /// LoadDeckModel sets when the character is selected.
    /// </summary>
    private void SetDeckCharUI(GameObject obj, byte pos, CharJobData jobInfo, int creStatus) {
        string icon = jobInfo.GetXmlData().icon;
        string rankIcon = UIManager.CreatureRank(jobInfo.Grade);
        int dataIndex = 0;
        int level = jobInfo.Level;
        int strength = jobInfo.Strengthen;

        SetDeckUI(obj, pos, icon, rankIcon, dataIndex, level, strength, creStatus);
    }
    /// <summary>
    /// Level 0 and strength 0 make SetDeckUI blank both labels, so an empty slot shows only its
    /// placeholder sprites.
    /// </summary>
    private void SetDeckEmptyUI(GameObject obj, byte pos, int creStatus) {
        string icon = "Empty_Icon";
        string rankIcon = "Empty_Rank";
        int dataIndex = 0;
        int level = 0;
        int strength = 0;

        SetDeckUI(obj, pos, icon, rankIcon, dataIndex, level, strength, creStatus);
    }
    /// <summary>
    /// First writes the identity that other methods read back: ItemIndex, _status and _crePosition.
    /// Then it sets the visuals. For example, level 12 with strength 3 shows "Lv12" and "+3", and a
    /// zero in either leaves that label empty.
    /// </summary>
    private void SetDeckUI(GameObject obj, byte pos, string icon, string rankIcon, int dataIndex, int level, int strength, int creStatus) {
        obj.GetComponent<InvenItemData>().ItemIndex = dataIndex;
        obj.GetComponent<Cre_Status>()._status = creStatus;
        obj.GetComponent<CreaturePosition>()._crePosition = pos;

        obj.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = icon;
		obj.transform.FindChild("Level").GetComponent<UILabel>().text = (level == 0) ? string.Empty : string.Format("Lv{0}", level);
		obj.transform.FindChild("Rank").GetComponent<UISprite>().spriteName = rankIcon;
		// The 0.8 scale is applied after MakePixelPerfect, so it is taken relative to the sprite's
		// pixel-perfect size.
		obj.transform.FindChild("Rank").GetComponent<UISprite>().MakePixelPerfect(); 
		obj.transform.FindChild("Rank").GetComponent<UISprite>().transform.localScale *= 0.8f;
		obj.transform.FindChild("Str").GetComponent<UILabel>().text = (strength == 0) ? string.Empty : "+" + strength;
    }

	/// <summary>
	/// Closes the detail and sell views, clears the batch list and the sell flag, and restores the
	/// basic view. It then shows Temp on the card again. With no flags armed and Temp null, that
	/// call reaches the truncate branch.
	/// </summary>
	public void DetailBackButton() {
		if (UpdateCreatureInven._UpdateCreatureInven.BatchList != null) {
			UpdateCreatureInven._UpdateCreatureInven.BatchList.Clear();
		}
		EventPetInven.ep.ExpendCard.transform.FindChild ("StatueInfo").gameObject.SetActive (true);
		EventPetInven.ep.DetailUI.SetActive (false);
		UpdateCreatureInven._UpdateCreatureInven.SelectCreSellUI.SetActive (false);
		UpdateCreatureInven._UpdateCreatureInven.ClickLine.SetActive (false);
		UpdateCreatureInven.b_CreSell = false;
		UpdateCreatureInven._UpdateCreatureInven.Init ();
		EventPetInven.ep.BasicUI.SetActive(true);
		StartCoroutine(LoadDeckModel(Temp));
	}

#endregion

#region private method

	/// <summary>
	/// Three modes, chosen by the static flags. DeckAble registers the clicked creature into obj.
	/// DeckSwitch moves the selected slot to obj. With neither set, obj is selected and the detail
	/// card is filled from a character (status 1) or a pet (status 2).
	/// </summary>
	public IEnumerator LoadDeckModel(GameObject obj) {
	    // The current deck number is sent as deck_no by every request below.
	    int mainDeck = Singleton<WorldData>.Instance.m_playerData.m_deckData.CurDeckNum;

		// 덱등록작업 --]]]
		if(DeckAble) {
			EventPetInven.ep.DunArrow.SetActive(false);
			int pos = 0;
			// The slot's object name gives the target position. An unrecognised name leaves pos at
			// 0, and that 0 is sent as is.
			switch(obj.name) {
			case "DunCreature_1":	pos = 1;		break;
			case "DunCreature_2":	pos = 2;		break;
			case "DunCreature_3":	pos = 3;		break;
			case "DunCreature_4":	pos = 4;		break;
			}
			// A register is refused when the target is the character slot, or when the creature is
			// already in this same deck. In either case only a message is shown. Both checks run
			// before any network call.
			if (obj.GetComponent<Cre_Status>()._status == 1) {
				DeckAble = false;
				MsgBox.show(LanguageManager.Instance.GetTextValue("code.45"), "null"); /// "캐릭터는 덱에 보낼 수 없습니다."
			} else if (Singleton<WorldData>.Instance.m_playerData.m_deckData.IsInDeck(UpdateCreatureInven.ClickCreatureIndex)
				&& Singleton<WorldData>.Instance.m_playerData.m_deckData.IsInDeckNum(UpdateCreatureInven.ClickCreatureIndex) == mainDeck) {
				DeckAble = false;
				MsgBox.show(LanguageManager.Instance.GetTextValue("code.254"), "null"); /// "이 덱에 이미 등록되어 있습니다."
			} else {
				DeckAble = false;
				// The icon is shown before the server replies. Only a successful reply redraws the
				// slots from DeckData.
				obj.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = Singleton<XMLSingleton>.Instance.FindPetList(Singleton<WorldData>.Instance.m_playerData.GetPetByDataIndex(UpdateCreatureInven.ClickCreatureIndex).TableIndex).Cre_Icon;
				obj.transform.FindChild("Icon").GetComponent<UISprite>().alpha = 1f;
				yield return StartCoroutine(DeckSettingAPI(mainDeck, pos, UpdateCreatureInven.ClickCreatureIndex.ToString()));
			}
		}
		// 덱교체작업 --]]]
		else if(DeckSwitch) {
			EventPetInven.ep.DunArrow.SetActive(false);
			int pos = 0;
			switch(obj.name) {
			case "DunCreature_1":	pos = 1;		break;
			case "DunCreature_2":	pos = 2;		break;
			case "DunCreature_3":	pos = 3;		break;
			case "DunCreature_4":	pos = 4;		break;
			}
			// The move sends the position stored by DeckMove and the selected object's type. The
			// flag is cleared after the request, whatever its result.
			yield return StartCoroutine(DeckSwitchingAPI(mainDeck, OriginalPosition, EquipObjType, pos));
			DeckSwitch = false;
		}
		else {
			if (UpdateCreatureInven._UpdateCreatureInven != null && UpdateCreatureInven._UpdateCreatureInven.ClickLine != null )
			{
				UpdateCreatureInven._UpdateCreatureInven.ClickLine.SetActive(false);
			}
			/// 덱정보가 있는것이 현재는 하나 밖에 없음-_- 따라서 오브젝트가 없으면 호출이 아니라 지워버림(나머지 자동으로 땡김)
			if (obj == null) {
		        ResponseData r = new ResponseData();
				yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.DECK_DECKTRUNCATE, r));
				yield return StartCoroutine(DeckInfoAPI(mainDeck));
				yield break;
			} 
			// Reparenting with zero local position and unit scale lays the highlight exactly over
			// the chosen slot.
			TeamLine.transform.parent = obj.transform;
			TeamLine.transform.localPosition = Vector3.zero;
			TeamLine.transform.localScale = Vector3.one;
			TeamLine.SetActive(true);
			Temp = obj;
			if (Temp.GetComponent<Cre_Status>()._status == 2) {
				// A pet's data index becomes the equip type as text. OnClickItemEquip only checks
				// that it is not "char".
				EquipObjType = Temp.GetComponent<InvenItemData>().ItemIndex.ToString();
        		EventPetInven.ep.BasicUI.transform.FindChild("Btn_CleanDeck").gameObject.SetActive(true);
				if (!DeckSwitch) {
					EventPetInven.ep.BasicUI.transform.FindChild("Btn_MoveDeck").collider.enabled = true;
				}

				// Later register checks, the equip window and the detail view all read this index
				// to know which pet is selected.
				UpdateCreatureInven.ClickCreatureIndex = Temp.GetComponent<InvenItemData>().ItemIndex;
				if ( EventPetInven.ep.BasicUI.transform.FindChild("Btn_Info") != null )
				{
					EventPetInven.ep.BasicUI.transform.FindChild("Btn_Info").GetComponent<UIButtonMessage>().functionName = "OnDetailView";
				}

				PetItem pt = Singleton<WorldData>.Instance.m_playerData.GetPetByDataIndex(UpdateCreatureInven.ClickCreatureIndex);
				// If the pet is missing, the method logs and stops. TeamLine, Temp and the buttons
				// are already updated, but the card keeps the previous creature's data.
				if (pt == null) {
					Debug.LogError ("pt null" + UpdateCreatureInven.ClickCreatureIndex);
					yield break;
				}

				PetData petdata = Singleton<XMLSingleton>.Instance.FindPetList(pt.TableIndex);

            	EventPetInven.ep.DetailUI.transform.FindChild("Btn_SkillUp/IC_Navi").gameObject.SetActive(false);

				// Each of the three skills is reported to NaviCheckManager only if the pet has
				// that skill (nonzero id) and its strength is below 5. The report carries the rank
				// value, that strength and the stone index derived from Cre_Capa.
				if ( pt.petData.Cre_Skill != 0 )
				{
					if (pt.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL1).Strengthen < 5)
					{
						Singleton<NaviCheckManager>.Instance.Navi_SkillUp(pt.petData.Cre_Value, pt.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL1).Strengthen, Functions.GetSkillStoneIndex(pt.petData.Cre_Capa));
					}
				}

				if ( pt.petData.Cre_Skill2 != 0 )
				{
					if ( pt.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL2).Strengthen < 5)
					{
						Singleton<NaviCheckManager>.Instance.Navi_SkillUp(pt.petData.Cre_Value, pt.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL2).Strengthen, Functions.GetSkillStoneIndex(pt.petData.Cre_Capa));
					}
				}

				if ( pt.petData.Cre_PassSkill != 0 )
				{
					if ( pt.GetSkill(WORLD_DEFINE.SKILL_TYPE.PASSIVE).Strengthen < 5)
					{
						Singleton<NaviCheckManager>.Instance.Navi_SkillUp(pt.petData.Cre_Value, pt.GetSkill(WORLD_DEFINE.SKILL_TYPE.PASSIVE).Strengthen, Functions.GetSkillStoneIndex(pt.petData.Cre_Capa));
					}
				}

				ModelGroup.MakeUIModel(petdata.Cre_Model, petdata.Cre_Capa,false, Define.Define.layer_MODEL_2, false);
				
				if (ExpendCard.transform.FindChild("CardInfo/Capa") != null) {
				    ExpendCard.transform.FindChild("CardInfo/Capa").GetComponent<UISprite>().spriteName = UIManager.MainCapa(petdata.Cre_Capa);
				    ExpendCard.transform.FindChild("CardInfo/Capa").GetComponent<UISprite>().MakePixelPerfect();
					ExpendCard.transform.FindChild("CardInfo/Capa").transform.localScale = new Vector3(0.7f,0.7f,0.7f);
				}

				ExpendCard.transform.FindChild("CardInfo/JobName").GetComponent<UILabel>().text = UIManager.CreatureCapaTitle(petdata.Cre_Capa);
				ExpendCard.transform.FindChild("CardInfo/Name").GetComponent<UILabel>().text = petdata.Cre_Name;
				ExpendCard.transform.FindChild("CardInfo/Rank").GetComponent<UISprite>().spriteName = UIManager.CreatureRank(petdata.Cre_Value);
				ExpendCard.transform.FindChild("CardInfo/Rank").GetComponent<UISprite>().MakePixelPerfect();

				// MaxLv comes from the rank value, and val is a 0 to 100 percentage. At max level,
				// val is forced to 100 and the label reads "MAX". For example, val 42.5 shows
				// "42.5%" and sets the slider to 0.425.
				int MaxLv = UIManager.ValueOfLevel(petdata.Cre_Value);
				float val = Util.ExpSliderValue(pt.Level, pt.EXP);
				
				if ( pt.Level == MaxLv )
				{
					val = 100f;
					ExpendCard.transform.FindChild("StatueInfo/Exp/Slider/value").GetComponent<UILabel>().text = "MAX";
					ExpendCard.transform.FindChild("StatueInfo/Exp/Slider/value").GetComponent<UILabel>().color = Util.SetColorRGB(248f,16f,16f,255f);
					ExpendCard.transform.FindChild("StatueInfo/Level/Value").GetComponent<UILabel>().color = Util.SetColorRGB(0f,223f,255f,255f);
				}
				else
				{
					ExpendCard.transform.FindChild("StatueInfo/Exp/Slider/value").GetComponent<UILabel>().text = string.Format("{0}%", val);
					ExpendCard.transform.FindChild("StatueInfo/Exp/Slider/value").GetComponent<UILabel>().color = Color.white;
					ExpendCard.transform.FindChild("StatueInfo/Level/Value").GetComponent<UILabel>().color = Color.white;
				}

				EventPetInven.ep.ExpendCard.transform.FindChild ("StatueInfo").gameObject.SetActive (true);
				
				ExpendCard.transform.FindChild("StatueInfo/Exp/Slider").GetComponent<UISlider>().value = val / 100f;
				ExpendCard.transform.FindChild("StatueInfo/Exp/Slider/value").gameObject.SetActive(true);
				
				ExpendCard.transform.FindChild("StatueInfo/Level/Value").GetComponent<UILabel>().text = string.Format("{0} / {1}", pt.Level, MaxLv);

				SetSkillSlotData(ExpendCard.transform.FindChild("StatueInfo/Skill/Skill1"), petdata.Cre_Skill        , pt.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL1).Strengthen, 2 );
				SetSkillSlotData(ExpendCard.transform.FindChild("StatueInfo/Skill/Skill2"), petdata.Cre_Skill2       , pt.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL2).Strengthen, 2 );
				SetSkillSlotData(ExpendCard.transform.FindChild("StatueInfo/Skill/PassiveSkill"), petdata.Cre_PassSkill, pt.GetSkill(WORLD_DEFINE.SKILL_TYPE.PASSIVE).Strengthen, 2 );
				
				// All three equipment slots are cleared first, so items from the previously shown
				// creature don't remain. They are then filled only where the pet has equipment.
				ExpendCard.transform.FindChild("ItemInfo/Weapon").GetComponent<ChildIndex>().SetData(0, 0, 0);
				ExpendCard.transform.FindChild("ItemInfo/Weapon/Slot").GetComponent<EventSlot>().setSlotData(null , 0.63f, true);
				ExpendCard.transform.FindChild("ItemInfo/Armor").GetComponent<ChildIndex>().SetData(0, 0, 0);
				ExpendCard.transform.FindChild("ItemInfo/Armor/Slot").GetComponent<EventSlot>().setSlotData(null , 0.63f, true);
				ExpendCard.transform.FindChild("ItemInfo/Gem").GetComponent<ChildIndex>().SetData(0, 0, 0);
				ExpendCard.transform.FindChild("ItemInfo/Gem/Slot").GetComponent<EventSlot>().setSlotData(null , 0.63f, true);

				// A slot is filled only if the pet's DB index is nonzero and that item still
				// exists in the inventory.
				if (pt.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON) != 0 && Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(pt.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON)) != null ) {
					InvenData _InvenData = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(pt.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON));
					ExpendCard.transform.FindChild("ItemInfo/Weapon").GetComponent<ChildIndex>().SetData(_InvenData.TableIndex, _InvenData.Strengthen, 0);
					ExpendCard.transform.FindChild("ItemInfo/Weapon/Slot").GetComponent<EventSlot>().setSlotData(_InvenData , 0.63f, true);
				}

				if (pt.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR) != 0 && Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(pt.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR)) != null) {
					InvenData _InvenData = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(pt.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR));
					ExpendCard.transform.FindChild("ItemInfo/Armor").GetComponent<ChildIndex>().SetData(_InvenData.TableIndex, _InvenData.Strengthen, 0);
					ExpendCard.transform.FindChild("ItemInfo/Armor/Slot").GetComponent<EventSlot>().setSlotData(_InvenData , 0.63f, true);
				}

				if (pt.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM) != 0 && Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(pt.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM)) != null) {
					InvenData _InvenData = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(pt.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM));
					ExpendCard.transform.FindChild("ItemInfo/Gem").GetComponent<ChildIndex>().SetData(_InvenData.TableIndex, _InvenData.Strengthen, 0);
					ExpendCard.transform.FindChild("ItemInfo/Gem/Slot").GetComponent<EventSlot>().setSlotData(_InvenData , 0.63f, true);
				}

				// Stats are computed from the creature type, level, table index, strength and the
				// pet itself.
				GameAbility ability = Formula.SetAbilitySetting(TargetType.CreatureType, pt.Level, ( int ) petdata.Cre_Index, ( short ) pt.Strengthen, pt);
				b_enterdungeon = true;
				if (!b_enterdungeon) {
					Singleton<HideBoxAniEvent>.Instance.SetData(ability);
				}
				else 
				{
					b_enterdungeon = false;
					GameDebug.Log("던전입장 전 UI");
					Transform uiValue = transform.FindChild("ExpendCard/StatueInfo/BG_Statue/AniButton/HideUI/Value/");

					AddStatGuageData addData = Singleton<WorldData>.Instance.m_playerData.m_addStatGuageData;
					// HP, MP and both attack bounds are multiplied by the stat gauge multiplier
					// and truncated. Crit, defense, agility and accuracy are added to instead. For
					// example, Total_HP 1000 with a multiplier of 1.05 gives 1050.
					int _Hp = (int)(ability.Total_HP * addData.GetData(STAT_TYPE.HP).data.upStat_Multiple());
					int _Mp = (int)(ability.Total_MP * addData.GetData(STAT_TYPE.MP).data.upStat_Multiple());
					
					int _Attack = (int)(ability.Total_minAtk * addData.GetData(STAT_TYPE.ATK).data.upStat_Multiple());
					int _MAttack = (int)(ability.Total_maxAtk * addData.GetData(STAT_TYPE.ATK).data.upStat_Multiple());
					
					float _Critical = ability.Total_Cri + addData.GetData(STAT_TYPE.CRI).data.upStat_Plus();
					float _Deffence = ability.Total_Def + addData.GetData(STAT_TYPE.DEF).data.upStat_Plus();
					float _Dod		= ability.Total_Agi + addData.GetData(STAT_TYPE.AGI).data.upStat_Plus();
					float _Hit		= ability.Total_Acc + addData.GetData(STAT_TYPE.ACC).data.upStat_Plus();

					// Each label pairs the item portion with the total. Attack shows both bounds,
					// and attack speed has no item portion, so 0 is passed.
					uiValue.FindChild("V_ATK").GetComponent<UILabel>().text = Formula.MakeUpStatFormat(ability.Item_minAtk, _Attack, ability.Item_maxAtk, _MAttack); 
					uiValue.FindChild("V_HP").GetComponent<UILabel>().text = Formula.MakeUpStatFormat(ability.Item_HP, _Hp);
					uiValue.FindChild("V_MP").GetComponent<UILabel>().text = Formula.MakeUpStatFormat(ability.Item_MP, _Mp);
					uiValue.FindChild("V_DEF").GetComponent<UILabel>().text = Formula.MakeUpStatFormat(ability.Item_Def, _Deffence);
					uiValue.FindChild("V_DEX").GetComponent<UILabel>().text = Formula.MakeUpStatFormat(ability.Item_Acc, _Hit);
					uiValue.FindChild("V_AGI").GetComponent<UILabel>().text = Formula.MakeUpStatFormat(ability.Item_Agi, _Dod);
					uiValue.FindChild("V_CRI").GetComponent<UILabel>().text = Formula.MakeUpStatFormat(ability.Item_Cri, _Critical);
					uiValue.FindChild("V_ATKSPEED").GetComponent<UILabel>().text = Formula.MakeUpStatFormat(0, ability.Total_AtkSpeed ); 
				}

				Singleton<NavigatorManager>.Instance.ShowEquiupableIcon(CHAR_TYPE.pet);
			}
			else if (Temp.GetComponent<Cre_Status>()._status == 1) {
				// "char" sends OnClickItemEquip to the character window. No clean button is shown,
				// and DeckClean also refuses status 1.
				EquipObjType = "char";
				EventPetInven.ep.BasicUI.transform.FindChild("Btn_CleanDeck").gameObject.SetActive(false); 
				CharJobData jobData = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();
				JobData jobXml = jobData.GetXmlData();

				//강화창이 활성화 돼 있을 때, 선택한 캐릭터 강화로 바뀌도록.
				if (EventPetInven.ep.DetailUI.activeSelf) {
					m_UpdateCreatureInven.OnCharDetailView();
				}
				if (!DeckSwitch) {
					EventPetInven.ep.BasicUI.transform.FindChild("Btn_MoveDeck").collider.enabled = true;
				}

				// Index 0 stands for the character. UpdateDeckUI uses the same value to choose the
				// character slot.
				UpdateCreatureInven.ClickCreatureIndex = 0;
				if ( EventPetInven.ep.BasicUI.transform.FindChild("Btn_Info") != null ) {
					EventPetInven.ep.BasicUI.transform.FindChild("Btn_Info").GetComponent<UIButtonMessage>().functionName = "OnCharDetailView";
				}
				EventPetInven.ep.DetailUI.transform.FindChild("Btn_SkillUp/IC_Navi").gameObject.SetActive(false);

				// Unlike the pet branch, the three character skills have no nonzero-id check. Only
				// strength below 5 decides the report.
				int skill1Str = jobData.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL1).Strengthen;
				int skill2Str = jobData.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL2).Strengthen;
				int passiveStr = jobData.GetSkill(WORLD_DEFINE.SKILL_TYPE.PASSIVE).Strengthen;
				if ( skill1Str < 5 )
				{
					Singleton<NaviCheckManager>.Instance.Navi_SkillUp(jobXml.JT_Value, skill1Str , Functions.GetSkillStoneIndex(jobXml.JT_Capa));
				}

				if ( skill2Str < 5 )
				{
					Singleton<NaviCheckManager>.Instance.Navi_SkillUp(jobXml.JT_Value, skill2Str , Functions.GetSkillStoneIndex(jobXml.JT_Capa));
				}

				if ( passiveStr  < 5 )
				{
					Singleton<NaviCheckManager>.Instance.Navi_SkillUp(jobXml.JT_Value, passiveStr , Functions.GetSkillStoneIndex(jobXml.JT_Capa));
				}

				ModelGroup.MakeUIModel(jobXml.Model, jobXml.JT_Capa, true, Define.Define.layer_MODEL_2, true);

				if (ExpendCard.transform.FindChild("CardInfo/Capa") != null) {
				    ExpendCard.transform.FindChild("CardInfo/Capa").GetComponent<UISprite>().spriteName = UIManager.MainCapa(jobXml.JT_Capa);
				    ExpendCard.transform.FindChild("CardInfo/Capa").GetComponent<UISprite>().MakePixelPerfect();
					ExpendCard.transform.FindChild("CardInfo/Capa").transform.localScale = new Vector3(0.7f,0.7f,0.7f);
				}

				ExpendCard.transform.FindChild("CardInfo/JobName").GetComponent<UILabel>().text = UIManager.CreatureCapaTitle(jobXml.JT_Capa);
				ExpendCard.transform.FindChild("CardInfo/Name").GetComponent<UILabel>().text = jobXml.name;
				ExpendCard.transform.FindChild("CardInfo/Rank").GetComponent<UISprite>().spriteName = UIManager.CreatureRank(jobData.Grade);
				ExpendCard.transform.FindChild("CardInfo/Rank").GetComponent<UISprite>().MakePixelPerfect();

				int MaxLv = UIManager.ValueOfLevel(jobData.Grade);
				float val = Util.ExpSliderValue(jobData.Level, jobData.EXP);
				
				if ( jobData.Level == MaxLv )
				{
					val = 100f;
					ExpendCard.transform.FindChild("StatueInfo/Exp/Slider/value").GetComponent<UILabel>().text = "MAX";
					ExpendCard.transform.FindChild("StatueInfo/Exp/Slider/value").GetComponent<UILabel>().color = Util.SetColorRGB(248f,16f,16f,255f);
					ExpendCard.transform.FindChild("StatueInfo/Level/Value").GetComponent<UILabel>().color = Util.SetColorRGB(0f,223f,255f,255f);
				}
				else
				{
					ExpendCard.transform.FindChild("StatueInfo/Exp/Slider/value").GetComponent<UILabel>().text = string.Format("{0}%", val);
					ExpendCard.transform.FindChild("StatueInfo/Exp/Slider/value").GetComponent<UILabel>().color = Color.white;
					ExpendCard.transform.FindChild("StatueInfo/Level/Value").GetComponent<UILabel>().color = Color.white;
				}

				EventPetInven.ep.ExpendCard.transform.FindChild ("StatueInfo").gameObject.SetActive (true);
				
				ExpendCard.transform.FindChild("StatueInfo/Exp/Slider").GetComponent<UISlider>().value = val / 100f;
				ExpendCard.transform.FindChild("StatueInfo/Exp/Slider/value").gameObject.SetActive(true);

				ExpendCard.transform.FindChild("StatueInfo/Level/Value").GetComponent<UILabel>().text = string.Format("{0} / {1}", jobData.Level, MaxLv);

				// The strengths are cast to byte to fit SetSkillSlotData's parameter.
				SetSkillSlotData(ExpendCard.transform.FindChild("StatueInfo/Skill/Skill1")		, jobXml.acSkill1 	 , ( byte ) skill1Str, 2 );
				SetSkillSlotData(ExpendCard.transform.FindChild("StatueInfo/Skill/Skill2")		, jobXml.acSkill2    , ( byte ) skill2Str, 2 );
				SetSkillSlotData(ExpendCard.transform.FindChild("StatueInfo/Skill/PassiveSkill"), jobXml.paSkill	 , ( byte ) passiveStr, 2 );
				
				//장비는 근데 0으로 디폴트 지금 없네.
				ExpendCard.transform.FindChild("ItemInfo/Weapon").GetComponent<ChildIndex>().SetData(0, 0, 0);
				ExpendCard.transform.FindChild("ItemInfo/Weapon/Slot").GetComponent<EventSlot>().setSlotData(null , 0.63f, true);
				ExpendCard.transform.FindChild("ItemInfo/Armor").GetComponent<ChildIndex>().SetData(0, 0, 0);
				ExpendCard.transform.FindChild("ItemInfo/Armor/Slot").GetComponent<EventSlot>().setSlotData(null , 0.63f, true);
				ExpendCard.transform.FindChild("ItemInfo/Gem").GetComponent<ChildIndex>().SetData(0, 0, 0);
				ExpendCard.transform.FindChild("ItemInfo/Gem/Slot").GetComponent<EventSlot>().setSlotData(null , 0.63f, true);

				// Here each lookup is guarded only by a null result, not by a nonzero DB index as
				// in the pet branch.
				PlayerData playerData = Singleton<WorldData>.Instance.m_playerData;
				InvenData _InvenData = playerData.GetInvenItemByDataIndex(jobData.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON));
				if (_InvenData != null) {
					ExpendCard.transform.FindChild("ItemInfo/Weapon").GetComponent<ChildIndex>().SetData(_InvenData.TableIndex, _InvenData.Strengthen, 0);
					ExpendCard.transform.FindChild("ItemInfo/Weapon/Slot").GetComponent<EventSlot>().setSlotData(_InvenData , 0.63f, true);
				}
				_InvenData = playerData.GetInvenItemByDataIndex(jobData.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR));
				if (_InvenData != null) {
					ExpendCard.transform.FindChild("ItemInfo/Armor").GetComponent<ChildIndex>().SetData(_InvenData.TableIndex, _InvenData.Strengthen, 0);
					ExpendCard.transform.FindChild("ItemInfo/Armor/Slot").GetComponent<EventSlot>().setSlotData(_InvenData , 0.63f, true);
				}
				_InvenData = playerData.GetInvenItemByDataIndex(jobData.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM));
				if (_InvenData != null) {
				ExpendCard.transform.FindChild("ItemInfo/Gem").GetComponent<ChildIndex>().SetData(_InvenData.TableIndex, _InvenData.Strengthen, 0);
					ExpendCard.transform.FindChild("ItemInfo/Gem/Slot").GetComponent<EventSlot>().setSlotData(_InvenData , 0.63f, true);
				}
 
				// The ability formula takes the job table index found by job and grade, not the
				// job's own index.
				int JobIndex = Singleton<XMLSingleton>.Instance.FindJobData(jobData.JobIndex, jobData.Grade).index;
				
				GameAbility ability = Formula.SetAbilitySetting(TargetType.CharacterType, jobData.Level, JobIndex, ( short ) jobData.Strengthen, null);

				b_enterdungeon = true;
				if (!b_enterdungeon) {
					Singleton<HideBoxAniEvent>.Instance.SetData(ability);
				}else{

					b_enterdungeon = false;
					GameDebug.Log("던전입장 전 UI");
					Transform uiValue = transform.FindChild("ExpendCard/StatueInfo/BG_Statue/AniButton/HideUI/Value/");

					AddStatGuageData addData = Singleton<WorldData>.Instance.m_playerData.m_addStatGuageData;
					int _Hp = (int)(ability.Total_HP * addData.GetData(STAT_TYPE.HP).data.upStat_Multiple());
					int _Mp = (int)(ability.Total_MP * addData.GetData(STAT_TYPE.MP).data.upStat_Multiple());
					
					int _Attack = (int)(ability.Total_minAtk * addData.GetData(STAT_TYPE.ATK).data.upStat_Multiple());
					int _MAttack = (int)(ability.Total_maxAtk * addData.GetData(STAT_TYPE.ATK).data.upStat_Multiple());
					
					float _Critical = ability.Total_Cri + addData.GetData(STAT_TYPE.CRI).data.upStat_Plus();
					float _Deffence = ability.Total_Def + addData.GetData(STAT_TYPE.DEF).data.upStat_Plus();
					float _Dod		= ability.Total_Agi + addData.GetData(STAT_TYPE.AGI).data.upStat_Plus();
					float _Hit		= ability.Total_Acc + addData.GetData(STAT_TYPE.ACC).data.upStat_Plus();

					uiValue.FindChild("V_ATK").GetComponent<UILabel>().text = Formula.MakeUpStatFormat(ability.Item_minAtk, _Attack, ability.Item_maxAtk, _MAttack); 
					uiValue.FindChild("V_HP").GetComponent<UILabel>().text = Formula.MakeUpStatFormat(ability.Item_HP, _Hp);
					uiValue.FindChild("V_MP").GetComponent<UILabel>().text = Formula.MakeUpStatFormat(ability.Item_MP, _Mp);
					uiValue.FindChild("V_DEF").GetComponent<UILabel>().text = Formula.MakeUpStatFormat(ability.Item_Def, _Deffence);
					uiValue.FindChild("V_DEX").GetComponent<UILabel>().text = Formula.MakeUpStatFormat(ability.Item_Acc, _Hit);
					uiValue.FindChild("V_AGI").GetComponent<UILabel>().text = Formula.MakeUpStatFormat(ability.Item_Agi, _Dod);
					uiValue.FindChild("V_CRI").GetComponent<UILabel>().text = Formula.MakeUpStatFormat(ability.Item_Cri, _Critical);
					uiValue.FindChild("V_ATKSPEED").GetComponent<UILabel>().text = Formula.MakeUpStatFormat(0, ability.Total_AtkSpeed ); 
				}
				Singleton<NavigatorManager>.Instance.ShowEquiupableIcon(CHAR_TYPE.hero);
			}
		}
	}
	/// <summary>
	/// Positions 1 to 4 are mapped to slot objects. For a character, the DECKPOS slot is loaded;
	/// for a pet, each current-deck entry holding dataIndex is loaded, and the stat box is opened.
	/// With isCharacter false and a dataIndex of 0 or less, nothing happens. A DECKPOS outside 1 to
	/// 4 throws KeyNotFoundException.
	/// </summary>
	public void ShowStatus(bool isCharacter, int dataIndex = 0){
		var curDeck = Singleton<WorldData>.Instance.m_playerData.m_deckData.GetCurDeck ();
		var slotObjList = new Dictionary<int,GameObject> (){
			{1, img_deck1}, 
			{2, img_deck2}, 
			{3, img_deck3}, 
			{4, img_deck4}};

		if (isCharacter) {
			int pos = Singleton<WorldData>.Instance.m_playerData.m_charData.DECKPOS;
			StartCoroutine (LoadDeckModel (slotObjList [pos]));
			Singleton<HideBoxAniEvent>.Instance.OpenBox ();
		}
		else if(dataIndex > 0) {
			// One load and one box opening are started for each matching entry in the current
			// deck.
			foreach (var item in curDeck) {
				if (item.Value.RobbyCreatureDataIndex.Equals (dataIndex)) {
					StartCoroutine (LoadDeckModel (slotObjList[item.Key]));
					Singleton<HideBoxAniEvent>.Instance.OpenBox ();
				}
			}
		}
	}

	/// <summary>
	/// A skill id of 0, or an id with no table entry, shows the "Empty" icon, fully transparent and
	/// with its collider off. A found skill shows its icon with the collider on. ChildIndex always
	/// gets the raw id, strength and flag. The Label child, if present, shows the link skill point
	/// through Util.IntToChar.
	/// </summary>
	private void SetSkillSlotData(Transform target, int skillIdx, byte stren = 0, byte flag = 2 ) {
		string icon	= "Empty";
		int linkSkillPoint = 0;

		var skillData = Singleton<XMLSingleton>.Instance.FindSkillList(skillIdx);
		if (skillIdx != 0 && skillData != null) {
			icon = skillData.icon;
			linkSkillPoint = skillData.ST_LinkSkillP;
			target.GetComponent<UISprite>().alpha = 1;
			target.collider.enabled = true;
		}
		else {
			target.GetComponent<UISprite>().alpha = 0;
			target.collider.enabled = false;
		}

		target.GetComponent<UISprite>().spriteName = icon;
		target.GetComponent<ChildIndex>().SetData(skillIdx, stren, flag);

		if (target.FindChild("Label")) {
			target.FindChild("Label").GetComponent<UILabel>().text = Util.IntToChar(linkSkillPoint);
		}
	}

	/// <summary>
	/// Parameterless overload for UI messages that opens the equip window with every item kind.
	/// </summary>
	public void OnClickItemEquip() {
		OnClickItemEquip(ItemKindIndex.All);
	}
	
	/// <summary>
	/// Opens the equip window for the selected character or pet, depending on EquipObjType. An
	/// empty EquipObjType shows an error box and returns.
	/// </summary>
	public void OnClickItemEquip(ItemKindIndex type) {
		if (string.IsNullOrEmpty(EquipObjType)) {
			MsgBox.show("data setting error", "null");
			return;
		}

		if(EquipObjType.Equals("char")) { /// 그냥 charIndex할까 하다가 그럼 무조건 이닛슬롯필요해서 문자열로 해줫구만..
			CharJobData tmp = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();
			UIManager.UI.UI_ItemEquipView.OpenWindow(tmp, null, type);
        }
		else {
			// The pet is looked up by ClickCreatureIndex, which LoadDeckModel set when the pet was
			// selected.
			PetItem tmp = Singleton<WorldData>.Instance.m_playerData.GetPetByDataIndex(UpdateCreatureInven.ClickCreatureIndex);
			UIManager.UI.UI_ItemEquipView.OpenWindow(null, tmp, type);
		}	
	}

	/// <summary>
	/// Arms register mode and shows the arrow. Tapping a slot then completes the register inside
	/// LoadDeckModel.
	/// </summary>
	private void DeckRegister() {
		DeckAble = true;
        EventPetInven.ep.DunArrow.SetActive(true);
	}

	/// <summary>
	/// Disarms register mode first. A selected pet gets a two-button confirmation whose confirm
	/// calls DeckCleanFunction on this object. A selected character gets a refusal. With nothing
	/// selected, the whole deck is truncated.
	/// </summary>
	private void DeckClean() {
		DeckAble = false;
		if (EventPetInven.ep != null)
		    EventPetInven.ep.DunArrow.SetActive (false);

		if (Temp != null) {
			if (Temp.GetComponent<Cre_Status>()._status != 1) {
				string _Text = LanguageManager.Instance.GetTextValue("code.47");
	            MsgBox.show(_Text, BtnType.TwoBTN, LanguageManager.Instance.GetTextValue("code.357"), gameObject, "DeckCleanFunction", MsgBox.LABEL, MsgBox.instance.gameObject, MsgBox.FUNC_NAME, (LanguageManager.Instance.GetTextValue("code.48"))); /// "등록된 덱을 해제하시겠습니까?"
			}
			else {
				string _Text = LanguageManager.Instance.GetTextValue("code.45");
				MsgBox.show(_Text, "null"); /// "캐릭터는 덱에 보낼 수 없습니다."
			}
		}
		else {
			DeckTruncate();
			GameDebug.Log("Temp is NULL");
		}
	}
	/// <summary>
	/// Sends the truncate request without waiting for it. It then empties every position of every
	/// deck locally, MAX_DECK_KIND times MAX_DECK_COUNT, and puts the character back at position 1.
	/// The local reset does not depend on the server's reply.
	/// </summary>
	private void DeckTruncate() {
        ResponseData r = new ResponseData();
		StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.DECK_DECKTRUNCATE, r));

        for (int j = 1; j <= WORLD_DEFINE.MAX_DECK_KIND; j++) {
        	for (int k = 1; k <= WORLD_DEFINE.MAX_DECK_COUNT; k++) {
				Singleton<WorldData>.Instance.m_playerData.m_deckData.SetDeckEmpty(j, k);	// 전체 덱 삭제
			}
		}
		
		Singleton<WorldData>.Instance.m_playerData.m_charData.DECKPOS = 1;
	}
	/// <summary>
	/// With a selection, stores its position and arms switch mode, so the next slot tap sends the
	/// move. With no selection, it truncates the deck instead.
	/// </summary>
	private void DeckMove() {
		if (Temp == null) {
			DeckTruncate();
			GameDebug.Log("Temp is NULL");
		}
		else {
			OriginalPosition = Temp.GetComponent<CreaturePosition>()._crePosition;
			DeckSwitch = true;
			EventPetInven.ep.DunArrow.SetActive (true);
		}
	}
	/// <summary>
	/// Closes the popup and starts the clean request on CoroutineTarget's MonoBehaviour rather than
	/// on this component. Temp must be non-null here, since its position is read directly.
	/// </summary>
	private void DeckCleanFunction() {
		MsgBox.closePopup();
		int mainDeck = Singleton<WorldData>.Instance.m_playerData.m_deckData.CurDeckNum;
		CoroutineTarget.get().GetComponent<MonoBehaviour>().StartCoroutine(DeckCleanAPI(mainDeck, Temp.GetComponent<CreaturePosition>()._crePosition));
	}

	/// <summary>
	/// Sends deck_no and pos_no. On code 100 it empties that position locally, re-enables the three
	/// buttons, clears the selection and both flags, and refreshes the inventory and slots. Other
	/// codes show a bug message. A failed request (isOK false) shows nothing.
	/// </summary>
	public IEnumerator DeckCleanAPI(int decknum, int posnum) {
		WWWForm form = new WWWForm();
		form.AddField("deck_no", decknum);
		form.AddField("pos_no", posnum);

		ResponseData r = new ResponseData();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.DECK_DECKCLEAN, r, form));
		int err = r.responseCode;
		
		if (r.isOK)
		{
			if (err == 100)
			{
				Singleton<WorldData>.Instance.m_playerData.m_deckData.SetDeckEmpty(decknum, posnum);
				EventPetInven.ep.BasicUI.transform.FindChild("Btn_CleanDeck").collider.enabled = true;
				EventPetInven.ep.BasicUI.transform.FindChild("Btn_Info").collider.enabled = true;
				EventPetInven.ep.BasicUI.transform.FindChild("Btn_MoveDeck").collider.enabled = true;
				UpdateCreatureInven.ClickCreatureIndex = 0;
				DeckAble = false;
				DeckSwitch = false;
				UpdateCreatureInven._UpdateCreatureInven.CreatureCommon();
			    UpdateDeckUI();
			}
			else
			{
				MsgBox.showBugMsg(r.url, r.responseCode);
			}
		}
	}
	
	/// <summary>
	/// Sends the creature's data index as the text pos_kind. On success it stores it locally at
	/// that position and redraws. DeckAble was already cleared by LoadDeckModel, so it is not
	/// touched here.
	/// </summary>
	private IEnumerator DeckSettingAPI(int decknum, int posnum, string dataindex) {
		WWWForm form = new WWWForm();
		form.AddField("deck_no", decknum);
		form.AddField("pos_no", posnum);
		form.AddField("pos_kind", dataindex);

		ResponseData r = new ResponseData();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.DECK_DECKSETTING, r, form));
		int err = r.responseCode;
		
		if (r.isOK && err == 100)
		{
			Singleton<WorldData>.Instance.m_playerData.m_deckData.SetDeckData(decknum, posnum, dataindex);
			EventPetInven.ep.BasicUI.transform.FindChild("Btn_CleanDeck").collider.enabled = true;
			EventPetInven.ep.BasicUI.transform.FindChild("Btn_Info").collider.enabled = true;
			EventPetInven.ep.BasicUI.transform.FindChild("Btn_MoveDeck").collider.enabled = true;
			UpdateCreatureInven.ClickCreatureIndex = 0;
			UpdateCreatureInven._UpdateCreatureInven.CreatureCommon();
		    UpdateDeckUI();
		}
	}
	/// <summary>
	/// Sends both positions and the moved object's type. On code 100 it moves the positions in
	/// local DeckData, resets the selection and flags, and redraws. Other codes show a bug message.
	/// </summary>
	private IEnumerator DeckSwitchingAPI(int decknum, int originalpos, string dataindex, int finalpos) {
		WWWForm form = new WWWForm();
		form.AddField("deck_no", decknum);
		form.AddField("pos_no1", originalpos);
		form.AddField("pos_kind", dataindex);
		form.AddField("pos_no2", finalpos);

		ResponseData r = new ResponseData();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.DECK_DECKSWITCHING, r, form));
		int err = r.responseCode;
		
		if (r.isOK)
		{
			if (err == 100)
			{
				Singleton<WorldData>.Instance.m_playerData.m_deckData.SwitchDeckPos(decknum, originalpos, finalpos);
				EventPetInven.ep.BasicUI.transform.FindChild("Btn_CleanDeck").collider.enabled = true;
				EventPetInven.ep.BasicUI.transform.FindChild("Btn_Info").collider.enabled = true;
				EventPetInven.ep.BasicUI.transform.FindChild("Btn_MoveDeck").collider.enabled = true;
				UpdateCreatureInven.ClickCreatureIndex = 0;
				DeckAble = false;
				DeckSwitch = false;
			    UpdateDeckUI();
			}
			else
			{
				MsgBox.showBugMsg(r.url, r.responseCode);
			}
		}
	}
	
	/// <summary>
	/// Sends the current deck number again as the main deck.
	/// </summary>
	private void OnSetMainDeck()
	{
		int mainDeck = Singleton<WorldData>.Instance.m_playerData.m_deckData.CurDeckNum;
		StartCoroutine(SetMainDeckAPI(mainDeck));
	}
	/// <summary>
	/// The new deck number is read from the first element of the reply, not taken from deckNum.
	/// That number is stored locally and then used to fetch that deck's contents.
	/// </summary>
	private IEnumerator SetMainDeckAPI(int deckNum)
	{
		WWWForm form = new WWWForm();
		form.AddField("deck_position", deckNum);

		ResponseData r = new ResponseData();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.GARMUN_SETMAINDECK, r, form));
		JSONNode node = r.node;
		
		if (r.isOK && r.responseCode == 100)
		{
			Singleton<WorldData>.Instance.m_playerData.m_deckData.CurDeckNum = node[0].AsInt;
			yield return StartCoroutine(DeckInfoAPI(node[0].AsInt));
		}
	}
    /// <summary>
    /// Highlights the tapped tab and dims the other two; an unrecognised name leaves the colors as
    /// they are. It turns the toggle on, then takes the deck number from ChildIndex.index. That
    /// number is stored locally before the request, and SetMainDeckAPI overwrites it with the
    /// server's value on success.
    /// </summary>
    private IEnumerator OnDeckChange(GameObject obj) {
		switch (obj.name) {
			case "Btn_Deck1": 	{
				Btn_Deck1.transform.FindChild("Label").GetComponent<UILabel>().color = Util.SetColorRGB(255f,237f,183f,255f);
				Btn_Deck2.transform.FindChild("Label").GetComponent<UILabel>().color = Util.SetColorRGB(230f,100f,0f,255f);
				Btn_Deck3.transform.FindChild("Label").GetComponent<UILabel>().color = Util.SetColorRGB(230f,100f,0f,255f);
				break;
			}
			case "Btn_Deck2":   {
				Btn_Deck1.transform.FindChild("Label").GetComponent<UILabel>().color = Util.SetColorRGB(230f,100f,0f,255f);
				Btn_Deck2.transform.FindChild("Label").GetComponent<UILabel>().color = Util.SetColorRGB(255f,237f,183f,255f);
				Btn_Deck3.transform.FindChild("Label").GetComponent<UILabel>().color = Util.SetColorRGB(230f,100f,0f,255f);
				break;
			}
			case "Btn_Deck3":	{
				Btn_Deck1.transform.FindChild("Label").GetComponent<UILabel>().color = Util.SetColorRGB(230f,100f,0f,255f);
				Btn_Deck2.transform.FindChild("Label").GetComponent<UILabel>().color = Util.SetColorRGB(230f,100f,0f,255f);
				Btn_Deck3.transform.FindChild("Label").GetComponent<UILabel>().color = Util.SetColorRGB(255f,237f,183f,255f);
				break;
			}
		}
		obj.GetComponent<UIToggle>().value = true;
		int mainDeck = obj.GetComponent<ChildIndex>().index;
		Singleton<WorldData>.Instance.m_playerData.m_deckData.CurDeckNum = mainDeck;

		yield return StartCoroutine(SetMainDeckAPI(mainDeck));
	}	
	/// <summary>
	/// Returns the first slot whose status is 1, the character. Null is returned if none, for
	/// example before any UpdateDeckUI has run.
	/// </summary>
	public GameObject getCharSlot() {
		foreach(var item in listDeck) {
			if(item.GetComponent<Cre_Status>()._status == 1) {
				return item;
			}
		}
		GameDebug.Log("getCharSlot not found");
		return null;
	}
	/// <summary>
	/// Character and empty slots carry ItemIndex 0, so rejecting 0 up front keeps it from matching
	/// them. Any other index returns the first slot holding it, or null.
	/// </summary>
	public GameObject getCretureSlot(int idx) {
		if (idx == 0) {
			Debug.LogError("TT_ForceActValue is 0");
			return null;
		}

		foreach (var item in listDeck) {
			if(item.GetComponent<InvenItemData>().ItemIndex == idx) {
				return item;
			}
		}
		GameDebug.Log("TT_ForceActValue not found" + listDeck.Count);
		return null;
	}

#endregion

	private delegate void Delegate_func_char(byte Pos);
}
