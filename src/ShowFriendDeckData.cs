/*
 * Window that compares the player's current four-slot deck with a friend's deck parsed from JSON.
 * SetFriendData and SetMyData each fill one side, set a name label and call show, which registers
 * the window with BackgroundManager. FriendBattleGO flags a friend battle and starts the 4-on-4
 * PVP. Start publishes the static instance and clears that flag.
 */
using UnityEngine;
using SimpleJSON;

public class ShowFriendDeckData : MonoBehaviour
{
	 public static ShowFriendDeckData instance;

	 public GameObject window;
	 public UILabel FriendName;
	 public UILabel MyName;
	 public GameObject[] Player_Deck_List = new GameObject[4];
	 public GameObject[] Friend_Deck_List = new GameObject[4];

	 void Start()
	 {
		  instance = this;
		  Global.b_BattleFriend = false;
	 }
	 void show()
	 {
		  UIInfo info = new UIInfo(window, Define.Define.layer_WINDOW, string.Empty, gameObject, "close", true);

		  // The UIInfo names this object and the method "close", and the window goes on
		  // BackgroundManager's stack.
		  BackgroundManager.SetdicBS(info, false, false);
	 }

	 public void close()
	 {
		  // Closing is ignored while the block panel is active, so the window and its
		  // BackgroundManager entry remain.
		  if (!BlockPannel.instance.panel.gameObject.activeSelf)
		  {
				window.SetActive(false);
				BackgroundManager.RemoveDicBS();
		  }
	 }

	 /// <summary>
	 /// Resets both decks to the empty icon and rank sprites and clears the friend's name; MyName
	 /// is left as it is.
	 /// </summary>
	 public void init()
	 {

		  FriendName.text = string.Empty;
		  for (int i = 0; i < 4; ++i)
		  {
				Player_Deck_List[i].transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "Empty_Icon";
				Friend_Deck_List[i].transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "Empty_Icon";
				Player_Deck_List[i].transform.FindChild("Rank").GetComponent<UISprite>().spriteName = "Empty_Rank";
				Friend_Deck_List[i].transform.FindChild("Rank").GetComponent<UISprite>().spriteName = "Empty_Rank";
				Player_Deck_List[i].transform.FindChild("Str").GetComponent<UILabel>().text = string.Empty;
				Friend_Deck_List[i].transform.FindChild("Str").GetComponent<UILabel>().text = string.Empty;
		  }

	 }
	 public void SetFriendData(JSONNode node, string BattleFriendName = "")
	 {
		  GameObject Deck_ui = null;
		  JobData Job_data = null;
		  PetData Pet_data = null;
		  for (int i = 0; i < 4; ++i)
		  {
				// Reads the keys pos1_info to pos4_info in turn, so slot i takes key i + 1.
				string PosString = "pos" + (i + 1) + "_info";
				JSONNode TempNode = node[PosString];

				string JobIcon = string.Empty; //직업아이콘
				int Job_Meat = 0;	// 직업고기
				string strengthen = string.Empty; //강화수치
				// "0" leaves the slot empty, "char" reads the character from char_info, and any
				// other value reads pet_xml and pet_strengthen from the slot node.
				if (TempNode.Value != "0")
				{
					 if (TempNode.Value == "char")
					 {
						  TempNode = node["char_info"];
						  Job_data = Singleton<XMLSingleton>.Instance.FindJobData(TempNode["job_voc"].AsShort, TempNode["job_value"].AsInt);
						  JobIcon = Job_data.icon;
						  Job_Meat = TempNode["job_value"].AsInt;
						  // A strengthen of 3 shows as "+3", and 0 shows nothing.
						  strengthen = TempNode["job_strengthen"].AsInt == 0 ? string.Empty : "+" + TempNode["job_strengthen"].AsInt; 
					 }
					 else
					 {
						  Pet_data = Singleton<XMLSingleton>.Instance.FindPetList(TempNode["pet_xml"].AsShort);
						  JobIcon = Pet_data.Cre_Icon;
						  Job_Meat = Pet_data.Cre_Value;
						  strengthen = TempNode["pet_strengthen"].AsInt == 0 ? string.Empty : "+" + TempNode["pet_strengthen"].AsInt;
					 }
				}

				// Every slot is written, including empty ones, which get an empty icon name and
				// the rank sprite for 0.
				SetDeckUI(Friend_Deck_List[i].transform, JobIcon, Job_Meat, strengthen);
		  }

		  FriendName.text = BattleFriendName;
		  show();
	 }
	 public void SetMyData()
	 {
		  PlayerData player = Singleton<WorldData>.Instance.m_playerData;
		  CharacterData char_data = player.m_charData;
		  CharJobData job_data = char_data.GetCurJobData();
		  DeckData deck_data = player.m_deckData;

		  System.Collections.Generic.Dictionary<int, DeckInfo> CurDeck = deck_data.GetCurDeck();
		  // Deck keys are 1-based positions, so position 1 fills Player_Deck_List[0].
		  foreach (System.Collections.Generic.KeyValuePair<int, DeckInfo> info in CurDeck)
		  {
				string JobIcon = string.Empty;
				int Job_Meat = 0;
				string strengthen = string.Empty;

				int Deck_Pos = info.Key;
				// The character's own deck position uses the job icon and grade; other positions
				// are pets.
				if (char_data.DECKPOS.Equals(Deck_Pos))
				{
					 JobIcon = job_data.GetXmlData().icon;
					 Job_Meat = job_data.Grade;
					 if (job_data.Strengthen != 0)
					 {
						  strengthen = "+" + job_data.Strengthen;
					 }
				}
				else
				{
					 DeckInfo CreatureData = info.Value;
					 // Empty pet positions are skipped and keep whatever they showed before, so
					 // call init first to clear old icons.
					 if (CreatureData.RobbyCreatureDataIndex == 0)
						  continue;

					 PetItem Petdata = player.m_petInvenData.GetPetByDataIndex(CreatureData.RobbyCreatureDataIndex);
					 PetData xml_data = Singleton<XMLSingleton>.Instance.FindPetList(Petdata.TableIndex);

					 JobIcon = xml_data.Cre_Icon;
					 Job_Meat = xml_data.Cre_Value;
					 if (Petdata.Strengthen != 0)
					 {
						  strengthen = "+" + Petdata.Strengthen;
					 }
				}
				SetDeckUI(Player_Deck_List[Deck_Pos - 1].transform, JobIcon, Job_Meat, strengthen);
		  }
		  MyName.text = Singleton<WorldData>.Instance.m_playerData.NickName;
		  show();

	 }
	 void SetDeckUI(Transform ui, string jobIcon, int rank, string strengthen)
	 {
		  ui.FindChild("Icon").GetComponent<UISprite>().spriteName = jobIcon;
		  ui.FindChild("Rank").GetComponent<UISprite>().spriteName = UIManager.CreatureRank(rank);
		  // Resizes the rank sprite to its native size, since different ranks can use sprites of
		  // different sizes.
		  ui.FindChild("Rank").GetComponent<UISprite>().MakePixelPerfect();
		  ui.FindChild("Str").GetComponent<UILabel>().text = strengthen;
	 }

	 void FriendBattleGO()
	 {
		  // Set before the battle starts so the battle code sees it as a friend battle.
		  Global.b_BattleFriend = true;
		  EventPetBattle.instance.PVP4by4Start();
	 }
}
