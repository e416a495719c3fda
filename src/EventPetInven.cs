/*
 * Opens the team and creature inventory window and decides whether to light the navigation markers
 * on two info buttons. It does this by checking each owned job's soul stone stock against what
 * that job's next step costs. While it walks the owned jobs it also records their indexes and
 * strips them from the list of 1 to 6 that Start seeds. It then registers the window with
 * BackgroundManager so that the private Close method is invoked by name. The static ep points at
 * the live instance only between Start and OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using GameUtils;
using SimpleJSON;

using SmartLocalization;

public class EventPetInven : MonoBehaviour
{
    public GameObject CreInvenUI;

    private int StoneCount = 0;
    
    //병합 가격
    private int OverPrice = 0;
    
    //병합 가격 오버인지?
    bool b_over = false;

    /// <summary>
    /// Assigned in Start and cleared in OnDestroy, so code reading it before Start or after
    /// destruction gets null.
    /// </summary>
    public static EventPetInven ep;

    public GameObject Menu_TeamManager;
    public GameObject Menu_Alaways;
    public GameObject Menu_CreInven;
    public GameObject BasicUI;
    public GameObject DetailUI;
    public GameObject ExpendCard;
    public GameObject DunArrow;

    /// <summary>
    /// Start seeds indexes 1 to 6 once, and each open only removes from it, never adding back.
    /// After the first open it holds the job indexes the player does not own.
    /// </summary>
    public List<int> AllJobVoc = new List<int>();
    /// <summary>
    /// Cleared at the start of every open and refilled with the JobIndex of each owned job, in the
    /// order GetJobDataList yields them.
    /// </summary>
    public List<int> GetJobVoc = new List<int>();
    
    private UIInfo m_uiinfo = new UIInfo();

    /// <summary>
    /// Writes into the single shared m_uiinfo and returns that same object, so the assignment in
    /// OnPetInvenOpen stores the reference it already held.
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

    void Start()
    {
        ep = this;
        AllJobVoc.Add(1);
        AllJobVoc.Add(2);
        AllJobVoc.Add(3);
        AllJobVoc.Add(4);
        AllJobVoc.Add(5);
        AllJobVoc.Add(6);
    }

    void OnDestroy()
    {
        ep = null;
    }

    /// <summary>
    /// Runs first on every open so the window starts with sell mode off, creature index 0 selected,
    /// deck editing off and the batch sell button hidden.
    /// </summary>
    private void init()
    {
        // 초기화
        UpdateCreatureInven.b_CreSell = false;
        UpdateCreatureInven.ClickCreatureIndex = 0;        
        
        UpdateDeckModel.DeckAble = false;
        
        Menu_TeamManager.transform.FindChild("BatchSell").gameObject.SetActive(false);
    }

    public void OnPetInvenOpen()
    {
        init();
        //매칭 잡 캐릭터 list clear
        GetJobVoc.Clear();

        // 전직강화네비
        CreInvenUI.transform.FindChild("TeamManager/Basic_UI/Btn_Info/IC_Navi").gameObject.SetActive(false);
        // Both markers are switched off first, and any qualifying job in the loop below turns them
        // back on. They end lit only if at least one owned job qualifies.
        CreInvenUI.transform.FindChild("TeamManager/DetailInfoBtn/Info/Btn_CharManager/IC_Navi").gameObject.SetActive(false);

        // Only jobs with isHaved count. For each, inven is null when the player holds none of that
        // job's soul stone, and the null checks below then keep the markers off.
        foreach (var pair in Singleton<WorldData>.Instance.m_playerData.m_charData.GetJobDataList())
        {
            var charJob = pair.Value;
            
            if(charJob.isHaved)
            {
                // 캐릭터 각성용 소울스톤번호 가져옴
                var soulStoneIndex = UIManager.CharacterVocSoulStone(charJob.JobIndex);
                // 소울스톤 데이터 가져옴
                InvenData inven = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByXmlIndex(soulStoneIndex);
                
                // K 캐릭터 잡니고 등급 저장
                GetJobVoc.Add(charJob.JobIndex);
                
                
                // Grade 6 jobs qualify while Strengthen is under 10 and the stones cover
                // SetStrengthenCharacterSoulStoneAmount. Other grades use the same cost while
                // Strengthen is under 5.
                if(charJob.Grade == 6) // K 6등급
                {
                    if (charJob.Strengthen < 10)
                    {
                        var requireAmount = UIManager.UI.UI_CharManagerView.SetStrengthenCharacterSoulStoneAmount(charJob.Grade, charJob.Strengthen);
                        if (inven != null && inven.Amount >= requireAmount)
                        {
                            CreInvenUI.transform.FindChild("TeamManager/Basic_UI/Btn_Info/IC_Navi").gameObject.SetActive(true);
                            CreInvenUI.transform.FindChild("TeamManager/DetailInfoBtn/Info/Btn_CharManager/IC_Navi").gameObject.SetActive(true);
                        }
                    }
                }
                else if(charJob.Strengthen < 5)
                {
                    var requireAmount = UIManager.UI.UI_CharManagerView.SetStrengthenCharacterSoulStoneAmount(charJob.Grade, charJob.Strengthen);
                    if (inven != null && inven.Amount >= requireAmount)
                    {
                        CreInvenUI.transform.FindChild("TeamManager/Basic_UI/Btn_Info/IC_Navi").gameObject.SetActive(true);
                        CreInvenUI.transform.FindChild("TeamManager/DetailInfoBtn/Info/Btn_CharManager/IC_Navi").gameObject.SetActive(true);
                    }
                }
                else if(charJob.Strengthen == 5)
                {
                    // At Strengthen exactly 5 a non-grade-6 job needs two things. The stone amount
                    // must cover SetCharacterSoulStoneAmount(grade), and Level must equal
                    // UIManager.ValueOfLevel(grade). Both must hold; for example enough stones but
                    // a lower level leaves the markers off.
                    if (inven != null && inven.Amount >= UIManager.UI.UI_CharManagerView.SetCharacterSoulStoneAmount(charJob.Grade) && charJob.Level == UIManager.ValueOfLevel(charJob.Grade))
                    {
                        CreInvenUI.transform.FindChild("TeamManager/Basic_UI/Btn_Info/IC_Navi").gameObject.SetActive(true);
                        CreInvenUI.transform.FindChild("TeamManager/DetailInfoBtn/Info/Btn_CharManager/IC_Navi").gameObject.SetActive(true);
                    }
                }
            }
        }
        
        // 전체중에 보유 잡을 빼면 남은 잡넘버
        for (int i = 0; i < GetJobVoc.Count; i++)
        {
            // List.Remove drops the first match and ignores indexes already gone, so reopening
            // with the same jobs changes nothing further.
            AllJobVoc.Remove(GetJobVoc[i]);
        }
           
        

        UpdateDeckModel.DeckAble = false;
        UpdateDeckModel.DeckSwitch = false;

        // The string "Close" must match the private Close method below, since BackgroundManager is
        // given the method by name.
        m_uiinfo = setData(CreInvenUI, Define.Define.layer_WINDOW, LanguageManager.Instance.GetTextValue("code.311"), this.gameObject, "Close", true);
        BackgroundManager.SetdicBS(m_uiinfo, true, true);
        
        Menu_Alaways.SetActive(true);
        Menu_CreInven.SetActive(true);
        Menu_TeamManager.SetActive(true);
        
        BasicUI.SetActive(true);
        
        // Re-enables the colliders on three basic buttons each time the window opens, and shows
        // the basic panel rather than the detail panel.
        BasicUI.transform.FindChild("Btn_CleanDeck").collider.enabled = true;
        BasicUI.transform.FindChild("Btn_Info").collider.enabled = true;
        BasicUI.transform.FindChild("Btn_MoveDeck").collider.enabled = true;
        DetailUI.SetActive(false);
        
        if (DunArrow.activeInHierarchy)
            DunArrow.SetActive(false);
        
        Singleton<NavigatorManager>.Instance.FindEquipableItem();

    }

    /// <summary>
    /// DeckAble is reset here only when DunArrow is showing. The window is then hidden and its
    /// background entry removed.
    /// </summary>
    void Close()
    {
        if (DunArrow.activeSelf == true)
        {
            UpdateDeckModel.DeckAble = false;
            DunArrow.SetActive(false);
        }
        
        CreInvenUI.SetActive(false);
        BackgroundManager.RemoveDicBS();
    }

    /// <summary>
    /// Clears the sell flag and reopens the window. init inside OnPetInvenOpen clears the same flag
    /// again.
    /// </summary>
    void onShowPetInven()
    {
        UpdateCreatureInven.b_CreSell =  false;
        OnPetInvenOpen();
    }
    
    /// <summary>
    /// Forwards the given index unchanged to the player's char data GetJobData.
    /// </summary>
    public CharJobData GetJobBySlotNum(int jobindex)
    {
        return Singleton<WorldData>.Instance.m_playerData.m_charData.GetJobData(jobindex);
    }
}
