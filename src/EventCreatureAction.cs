/*
 * Fills one shared window for either strengthening or evolving the pet whose index is in
 * UpdateCreatureInven.ClickCreatureIndex. onShow and onCombineShow each read that pet and its
 * XMLSingleton table row, then rewrite the same slots, labels and Btn_Strengthen button. Whichever
 * ran last decides what the window shows and which handler the button calls. Init, run from Start,
 * must have cached the transforms and m_uiinfo before either show method runs.
 */
using UnityEngine;

public class EventCreatureAction : MonoBehaviour {

	private Transform m_Transform;
	private Transform m_TranMain;
	private Transform m_TranSub;
	
	/// <summary>
	/// Gold cost of the next strengthen step. onShow resets it to zero and then recomputes it;
	/// evolution leaves it alone.
	/// </summary>
	private float m_strengthenPrice;
	private UIInfo m_uiinfo;
	

	private void Init() {
		m_Transform = transform.FindChild("window");
		m_TranMain = m_Transform.FindChild("BG_Strengthen/MainIcon");
		m_TranSub = m_Transform.FindChild("BG_Strengthen/SubIcon");
		// Built once and handed to BackgroundManager.SetdicBS by both show methods. The "onClose"
		// string matches the method name below, so rename both together.
		m_uiinfo = new UIInfo(m_Transform.gameObject,Define.Define.layer_WINDOW,SmartLocalization.LanguageManager.Instance.GetTextValue("code.34"),this.gameObject,"onClose",true);
	}
	
	void Start () {
		Init();
	}
	
	void Update () {
		
	}

	/// <summary>
	/// Sets up strengthen mode. If the pet has no table row, it only logs an error and leaves the
	/// window as it was. A pet already at Strengthen 5 gets a message box instead, and 5 is the
	/// value onCombineShow requires.
	/// </summary>
	void onShow(){
		Global.CheckBtn = Define.UIButtonFunction.Strengthen;
		PetItem p = Singleton<WorldData>.Instance.m_playerData.GetPetByDataIndex(UpdateCreatureInven.ClickCreatureIndex);
		PetData pd = null;
		if (Singleton<XMLSingleton>.Instance.FindPetList(p.TableIndex) != null)
		{
			pd = Singleton<XMLSingleton>.Instance.FindPetList(p.TableIndex);
		}
		else
		{
			Debug.LogError("petdata is null : " + p.TableIndex);
			return;
		}

		if (p.Strengthen < 5)
		{
			
			Singleton<ModelGroup>.Instance.Model_Deck.SetActive(false);

			m_strengthenPrice = 0.0f;
			// Kept in the static ConditionCreature.MainValue, which the gold formula below reads
			// back.
			ConditionCreature.MainValue = pd.Cre_Value;


			((UIButtonMessage)m_Transform.FindChild("Btn_Strengthen").GetComponent(typeof(UIButtonMessage))).functionName = "OnStrengthenMsg";
			((UILabel)m_Transform.FindChild("Btn_Strengthen/Label").GetComponent(typeof(UILabel))).text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.8");
			
			((UILabel)m_TranMain.FindChild("Label").GetComponent(typeof(UILabel))).text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.32");

			((UISprite)m_TranMain.GetComponent(typeof(UISprite))).spriteName = pd.Cre_Icon;
			((UILabel)m_TranMain.FindChild("Level").GetComponent(typeof(UILabel))).text = string.Format("Lv.{0}", p.Level);
			((UISprite)m_TranMain.FindChild("Rank").GetComponent(typeof(UISprite))).spriteName = UIManager.CreatureRank(pd.Cre_Value);
			((UISprite)m_TranMain.FindChild("Rank").GetComponent(typeof(UISprite))).MakePixelPerfect();
			((UILabel)m_TranMain.FindChild("NameBox/Name").GetComponent(typeof(UILabel))).text = pd.Cre_Name;

			// Strengthen 0 shows no badge, while 3 shows "+3". The sub slot is then emptied, with
			// rank sprite "x", and the probability label is blanked.
			if (p.Strengthen == 0)
			{
				((UILabel)m_TranMain.FindChild("Str").GetComponent(typeof(UILabel))).text = string.Empty;
			}
			else
			{
				((UILabel)m_TranMain.FindChild("Str").GetComponent(typeof(UILabel))).text = string.Format("+{0}", p.Strengthen);
			}

			((UISprite)m_TranSub.GetComponent(typeof(UISprite))).spriteName = "Empty_Icon";
			((UILabel)m_TranSub.FindChild("Level").GetComponent(typeof(UILabel))).text = string.Empty;
			((UISprite)m_TranSub.FindChild("Rank").GetComponent(typeof(UISprite))).spriteName = "x";
			((UILabel)m_TranSub.FindChild("NameBox/Name").GetComponent(typeof(UILabel))).text = string.Empty;
			((UILabel)m_TranSub.FindChild("Str").GetComponent(typeof(UILabel))).text = string.Empty;

			((UILabel)m_Transform.FindChild("StrengthenProb/StrengthenProbValue").GetComponent(typeof(UILabel))).text = "";
			
			// The cost comes from the main pet's value and its current step, so it is recomputed
			// each time the window opens.
			m_strengthenPrice = Formula.CreatureStrengthenGold(ConditionCreature.MainValue, p.Strengthen);
			((UILabel)m_Transform.FindChild("NeedGold/NeedGoldValue").GetComponent(typeof(UILabel))).text = string.Format("{0}", UtilLabel.GoodsLabel(m_strengthenPrice));
			m_Transform.FindChild("NeedGold").gameObject.SetActive(true);
			
			((UILabel)m_Transform.FindChild("BG_Strengthen/TIP_Msg").GetComponent(typeof(UILabel))).text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.33");
			
			// The button starts disabled even though it already points at OnStrengthenMsg, and
			// CreStrengthenIndex is reset so no earlier pick is reused.
			Util.SetButtonEnable(m_Transform.FindChild("Btn_Strengthen").gameObject, m_Transform.FindChild("Btn_Strengthen/Sprite").GetComponent<UISprite>(), false);
			
			UpdateCreatureInven.CreStrengthenIndex = 0;
			
			BackgroundManager.SetdicBS(m_uiinfo,false,true);
			
			((UILabel)BackgroundManager.instance.BackUI.transform.FindChild("Btn_Back/Label").GetComponent(typeof(UILabel))).text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.34");
		}
		else
		{
			string message = SmartLocalization.LanguageManager.Instance.GetTextValue("code.35");
			MsgBox.show(message,"null");
		}

	}

	/// <summary>
	/// Sets up evolution mode in the same window. A pet in the deck is refused first. Otherwise it
	/// needs Strengthen exactly 5 and a level of at least UIManager.ValueOfLevel for its value; a
	/// +5 pet below that level gets the code.62 message.
	/// </summary>
	void onCombineShow(){
		if(Singleton<WorldData>.Instance.m_playerData.m_deckData.IsInDeck(UpdateCreatureInven.ClickCreatureIndex))
		{
			string msg = SmartLocalization.LanguageManager.Instance.GetTextValue("code.36");
			MsgBox.show(msg,"null");
			return;
		}
		PetItem p = Singleton<WorldData>.Instance.m_playerData.GetPetByDataIndex(UpdateCreatureInven.ClickCreatureIndex);
		PetData pd = Singleton<XMLSingleton>.Instance.FindPetList(p.TableIndex);
		if (p.Level >= UIManager.ValueOfLevel(p.petData.Cre_Value) && p.Strengthen == 5)
		{
			Global.CheckBtn = Define.UIButtonFunction.Evolution;
		
			Singleton<ModelGroup>.Instance.Model_Deck.SetActive(false);
			
			((UIButtonMessage)m_Transform.FindChild("Btn_Strengthen").GetComponent(typeof(UIButtonMessage))).functionName = "StartEvolution";
			((UILabel)m_Transform.FindChild("Btn_Strengthen/Label").GetComponent(typeof(UILabel))).text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.38");
			
			
			((UILabel)m_TranMain.FindChild("Label").GetComponent(typeof(UILabel))).text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.37");
			((UISprite)m_TranMain.GetComponent(typeof(UISprite))).spriteName = pd.Cre_Icon;
			((UILabel)m_TranMain.FindChild("Level").GetComponent(typeof(UILabel))).text = string.Format("Lv.{0}", p.Level);
			((UISprite)m_TranMain.FindChild("Rank").GetComponent(typeof(UISprite))).spriteName = UIManager.CreatureRank(pd.Cre_Value);
			((UISprite)m_TranMain.FindChild("Rank").GetComponent(typeof(UISprite))).MakePixelPerfect();
			((UILabel)m_TranMain.FindChild("NameBox/Name").GetComponent(typeof(UILabel))).text = pd.Cre_Name;

            // Same badge rule as onShow. The sub slot is cleared the same way, except that its
            // rank sprite is "starEmpty".
            if (p.Strengthen == 0)
            {
                ((UILabel)m_TranMain.FindChild("Str").GetComponent(typeof(UILabel))).text = string.Empty;
            }
            else
            {
				((UILabel)m_TranMain.FindChild("Str").GetComponent(typeof(UILabel))).text = string.Format("+{0}", p.Strengthen);
            }

			((UISprite)m_TranSub.GetComponent(typeof(UISprite))).spriteName = "Empty_Icon";
			((UILabel)m_TranSub.FindChild("Level").GetComponent(typeof(UILabel))).text = string.Empty;
			((UISprite)m_TranSub.FindChild("Rank").GetComponent(typeof(UISprite))).spriteName = "starEmpty";
			((UILabel)m_TranSub.FindChild("NameBox/Name").GetComponent(typeof(UILabel))).text = string.Empty;
			((UILabel)m_TranSub.FindChild("Str").GetComponent(typeof(UILabel))).text = string.Empty;
        
			((UILabel)m_Transform.FindChild("StrengthenProb/StrengthenProbValue").GetComponent(typeof(UILabel))).text = "";
        
			// Evolution shows no gold cost; onShow turns this group back on.
			m_Transform.FindChild("NeedGold").gameObject.SetActive(false);
			

			((UILabel)m_Transform.FindChild("BG_Strengthen/TIP_Msg").GetComponent(typeof(UILabel))).text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.62");
    
			Util.SetButtonEnable(m_Transform.FindChild("Btn_Strengthen").gameObject, m_Transform.FindChild("Btn_Strengthen/Sprite").GetComponent<UISprite>(), false);

			// Evolution has its own selection index, reset on every show. The back button also
			// gets a different label key than in onShow.
			UpdateCreatureInven.CreEvolutionIndex = 0;
			BackgroundManager.SetdicBS(m_uiinfo,false,true);
			((UILabel)BackgroundManager.instance.BackUI.transform.FindChild("Btn_Back/Label").GetComponent(typeof(UILabel))).text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.39");
		}
		else
		{
			string message = SmartLocalization.LanguageManager.Instance.GetTextValue("code.62");
			MsgBox.show(message,"null");
		}
	}

	/// <summary>
	/// Hides only the window child, then drops the BackgroundManager entry that the show methods
	/// added.
	/// </summary>
	void onClose(){
		m_Transform.gameObject.SetActive(false);
		BackgroundManager.RemoveDicBS();
	}
}
