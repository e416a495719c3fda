/*
 * Builds a scrolling grid of creature slots and fills it with the creatures the player may use as
 * material to strengthen or evolve the main creature, whose data index is
 * UpdateCreatureInven.ClickCreatureIndex. Awake creates the slot rows once and caches each slot's
 * widgets in the static ConditionList. Each time the panel is enabled, Global.CheckBtn picks a
 * fill coroutine. That coroutine filters the player's pets, sorts them by rank value and then
 * table index, and writes them into the slots in order. A slot tap stores the material index in
 * UpdateCreatureInven and updates the strengthen view. Confirmation boxes then call
 * StartStrengthen, GoEvolution or MoveToSkillStrengthenUI by name, and these send the server
 * request and play the result sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameUtils;
using System;
using System.Linq;
using SimpleJSON;
using SmartLocalization;

/// <summary>
/// Singleton component; OnDestroy releases the instance, so each new panel object registers itself
/// again when it is created.
/// </summary>
public class ConditionCreature : Singleton<ConditionCreature>
{
    /// <summary>
    /// Selection marker. It is re-parented under the chosen slot only when the choice is valid;
    /// otherwise it is hidden.
    /// </summary>
    public GameObject       Line;

    /// <summary>
    /// One entry per visible slot, five per row, in child order. Entry j always shows the j-th
    /// creature of the sorted candidate list. Being static, it is shared by every instance and
    /// replaced on each CreateItemSlot call.
    /// </summary>
    public static List<CreatureInfo> ConditionList = new List<CreatureInfo>();
    /// <summary>
    /// Rank value of the main creature. Prob subtracts it from the material's value, and the gold
    /// price after strengthening is computed from it. This class reads it but never assigns it.
    /// </summary>
    public static int               MainValue       = 0;

    /// <summary>
    /// Set from the tapped material's Cre_Value just before the success chance is computed.
    /// </summary>
    public static int SubValue      = 0;            // 재료 크리처 등급

    public GameObject Extend_CreItem;
    /// <summary>
    /// Row objects found under this transform during CreateItemSlot.
    /// </summary>
    public List<GameObject> Index = new List<GameObject>();

    /// <summary>
    /// False while CreateItemSlot rebuilds ConditionList. The fill coroutines write to slots only
    /// when it is true.
    /// </summary>
    private bool b_Ready;
    /// <summary>
    /// Starts true, so the ascending sort is reversed and the highest rank value is listed first.
    /// ReverseOfSort changes it.
    /// </summary>
    private bool b_Reverse = true;

    /// <summary>
    /// Candidate materials for the current mode. The list is reused and cleared at the start of
    /// each fill.
    /// </summary>
    private List<PetItem> AbleCreatureList = new List<PetItem>();

    /// <summary>
    /// Pet whose skills block the operation. It is stored before the prompt is shown so that
    /// MoveToSkillStrengthenUI can open the skill window for that pet.
    /// </summary>
    private int m_moveToSkillUIPetIndex;

    private void Awake()
    {
        // Slot count follows the pet inventory capacity. Awake runs before the first OnEnable, so
        // the slots exist before any fill reads ConditionList.
        CreateItemSlot(WorldData.Instance.m_playerData.m_petInvenData.SlotCount);
    }

    private void OnDestroy()
    {
        ReleaseInstance();
    }

    void OnEnable()
    {
        // The shared mode flag decides which candidate list is rebuilt each time the panel becomes
        // active. Any other value only logs.
        if (Global.CheckBtn == Define.UIButtonFunction.Evolution)
        {
            StartCoroutine(EvolutionAbleCreature(UpdateCreatureInven.ClickCreatureIndex));
        }
        else if (Global.CheckBtn == Define.UIButtonFunction.Strengthen)
        {
            StartCoroutine(SetStrengthenAbleCreature(UpdateCreatureInven.ClickCreatureIndex));
        }
        else
        {
            GameDebug.Log("어떤 경우도 아니다.");
        }
    }

    /// <summary>
    /// 아이템 슬롯을 만들어준다, 슬롯프리팹 사용해서 업데이트
    /// </summary>
    public void CreateItemSlot(int SlotNum)
    {
        // Builds enough five-slot rows to cover SlotNum by rounding up. For example, SlotNum 12
        // leaves remainder 2, giving 12/5+1 = 3 rows (15 slots); SlotNum 10 gives exactly 2 rows.
        int num = 0;
        if((SlotNum % 5) != 0)
        {
            num = (SlotNum / 5) + 1;            
        }
        else
        {
            num = SlotNum / 5;
        }

        for (var i = 0; i < num; i++)
        {
            // Each row is a copy of the row prefab. Its position and scale are reset after
            // parenting so that it sits at the origin with unit scale.
            GameObject objSlot = Instantiate(Extend_CreItem) as GameObject;
            objSlot.transform.parent = this.transform;
            // This name is how the loop below tells row objects apart from other children.
            objSlot.name = "IC_Creature";
            objSlot.transform.localPosition = Vector3.zero;
            objSlot.transform.localScale = Vector3.one;

            objSlot.SetActive(true);
        }

        // Slot references are rebuilt from scratch, so only slots under this transform are listed.
        ConditionList = new List<CreatureInfo>();
        ConditionList.Clear();
        Index = new List<GameObject>();
        Index.Clear();
        b_Ready = false;
        // Every child named IC_Creature counts, and each must have at least five children with
        // Level, Icon, Rank, Str and NameBox/Name parts. The entry count is rows times five, which
        // is at least SlotCount, so indices 0 to SlotCount-1 exist.
        foreach (Transform child in this.transform)
        {
            if (child.name == "IC_Creature")
            {
                Index.Add(child.gameObject);
                for (int j = 0; j < 5; j++)
                {
                    CreatureInfo creInfo = new CreatureInfo();

                    //Slot Reference Save
                    creInfo.Obj = child.GetChild(j).gameObject;
                    creInfo.Lv = creInfo.Obj.transform.FindChild("Level").GetComponent<UILabel>();
                    creInfo.Icon = creInfo.Obj.transform.FindChild("Icon").GetComponent<UISprite>();
                    creInfo.Rank = creInfo.Obj.transform.FindChild("Rank").GetComponent<UISprite>();
                    creInfo.Strengthen = creInfo.Obj.transform.FindChild("Str").GetComponent<UILabel>();
                    creInfo.Name = creInfo.Obj.transform.FindChild("NameBox/Name").GetComponent<UILabel>();

                    // Slots start with a placeholder icon and hidden; a fill coroutine shows them.
                    creInfo.Icon.spriteName = "NoneCreature";

                    creInfo.Obj.SetActive(false);
                    ConditionList.Add(creInfo);
                }
            }
        }
        b_Ready = true;
    }

    public GameObject getSlot(int creIndex)
    {
        // Returns the first slot, in ConditionList order, whose stored data index resolves to a
        // pet with the given table index. A table index of 0 is refused with an error log and
        // null. Hidden slots are scanned too, using whatever ItemIndex they last received.
        if(creIndex == 0)
        {
            Debug.LogError("TT_ForceActValue is 0");
            return null;
        }

        foreach (CreatureInfo tobj in ConditionList)
        {
            // ItemIndex holds the pet's DB index as written by a fill coroutine. Slots whose index
            // resolves to no pet are skipped.
            PetItem ptItem = WorldData.Instance.m_playerData.GetPetByDataIndex(tobj.Obj.GetComponent<InvenItemData>().ItemIndex);

            if (ptItem == null)
                continue;

            if (creIndex == ptItem.TableIndex)
            {
                return tobj.Obj;
            }
        }
        // Reached when no slot matches; logs the list and the pet count, then returns null.
        GameDebug.Log(ConditionList + ":" + WorldData.Instance.m_playerData.GetPetCount());
        return null;
    }

    private void ClickSlot(GameObject obj)
    {
        // Handles a tap on slot obj. The marker is first detached to the panel's parent and is
        // attached to obj again only when the choice is accepted.
        Line.transform.parent = this.transform.parent.transform;
        if (Global.CheckBtn == Define.UIButtonFunction.Strengthen)
        {      
            // The material index is stored before validation, so after a rejected self-pick it
            // equals ClickCreatureIndex.
            UpdateCreatureInven.CreStrengthenIndex = obj.GetComponent<InvenItemData>().ItemIndex;
            // Choosing the main creature as its own material shows a message and hides the marker
            // instead of updating the view.
            if (UpdateCreatureInven.ClickCreatureIndex == UpdateCreatureInven.CreStrengthenIndex)
            {
                Line.SetActive(false);
                string msgStr4 = LanguageManager.Instance.GetTextValue("code.85");
                MsgBox.show(msgStr4, "null");
            }
            else
            {
                Line.SetActive(true);
                Line.transform.parent = obj.transform;
                Line.transform.localPosition = Vector3.zero;
                PetItem ptItem = WorldData.Instance.m_playerData.GetPetByDataIndex(UpdateCreatureInven.CreStrengthenIndex);
                if (ptItem == null)
                {
                    Debug.LogError("ClickSlot error : pt is null:" + UpdateCreatureInven.CreStrengthenIndex);
                    return;
                }


                PetData ptList = XMLSingleton.Instance.FindPetList(ptItem.TableIndex);
                if (ptList == null)
                {
                    Debug.LogError("ClickSlot error : petdata is null:" + ptItem.TableIndex);
                    return;
                }

                // Success chance comes from the rank gap. For example, a material value of 3
                // against a MainValue of 5 gives -2, so Prob returns 30.
                SubValue = ptList.Cre_Value;
                float prob = Prob(SubValue, MainValue);
                PetItem clickPet = WorldData.Instance.m_playerData.GetPetByDataIndex(UpdateCreatureInven.CreStrengthenIndex);

                if (clickPet != null)
                {
                    // The material's icon, level, rank, name and strengthen level are copied into
                    // the sub slot of the strengthen view.
                    UIManager.UI.UI_CreStrengthenView.transform.FindChild("BG_Strengthen/SubIcon").GetComponent<UISprite>().spriteName = clickPet.petData.Cre_Icon;
                    UIManager.UI.UI_CreStrengthenView.transform.FindChild("BG_Strengthen/SubIcon/Level").GetComponent<UILabel>().text = string.Format("Lv.{0}", clickPet.Level);
                    UIManager.UI.UI_CreStrengthenView.transform.FindChild("BG_Strengthen/SubIcon/Rank").GetComponent<UISprite>().spriteName = UIManager.CreatureRank(clickPet.petData.Cre_Value);
                    UIManager.UI.UI_CreStrengthenView.transform.FindChild("BG_Strengthen/SubIcon/Rank").GetComponent<UISprite>().MakePixelPerfect();
                    UIManager.UI.UI_CreStrengthenView.transform.FindChild("BG_Strengthen/SubIcon/NameBox/Name").GetComponent<UILabel>().text = clickPet.petData.Cre_Name;
                    // A strengthen level of 0 shows no label; otherwise it shows "+n".
                    if (clickPet.Strengthen == 0)
                    {
                        UIManager.UI.UI_CreStrengthenView.transform.FindChild("BG_Strengthen/SubIcon/Str").GetComponent<UILabel>().text = string.Empty;
                    }
                    else
                    {
                        UIManager.UI.UI_CreStrengthenView.transform.FindChild("BG_Strengthen/SubIcon/Str").GetComponent<UILabel>().text = string.Format("+{0}", clickPet.Strengthen);
                    }
                    // Shows the chance plus the main pet's StrengthenPoint; for example, a chance
                    // of 30 and a point of 2.5 read "30(+2.5)%".
                    UIManager.UI.UI_CreStrengthenView.transform.FindChild("StrengthenProb/StrengthenProbValue").GetComponent<UILabel>().text = string.Format("{0}(+{1})%", prob, WorldData.Instance.m_playerData.GetPetByDataIndex(UpdateCreatureInven.ClickCreatureIndex).StrengthenPoint);
                }

                // A valid material enables the action button.
                Util.SetButtonEnable(UIManager.UI.UI_CreStrengthenView.transform.FindChild("Btn_Strengthen").gameObject, UIManager.UI.UI_CreStrengthenView.transform.FindChild("Btn_Strengthen/Sprite").GetComponent<UISprite>(), true);
            }
            
        }
        else if(Global.CheckBtn == Define.UIButtonFunction.Evolution)
        {
            // For evolution, the required level comes from the material's own rank value through
            // UIManager.ValueOfLevel.
            UpdateCreatureInven.CreEvolutionIndex = obj.GetComponent<InvenItemData>().ItemIndex;
            PetItem ptItem = WorldData.Instance.m_playerData.GetPetByDataIndex(UpdateCreatureInven.CreEvolutionIndex);
            PetData ptList = XMLSingleton.Instance.FindPetList(ptItem.TableIndex);
            int checkLevel = UIManager.ValueOfLevel(ptList.Cre_Value);

            // Picking the main creature itself only shows a message and hides the marker.
            if (UpdateCreatureInven.ClickCreatureIndex == UpdateCreatureInven.CreEvolutionIndex)
            {
                Line.SetActive(false);
                string msgStr4 = LanguageManager.Instance.GetTextValue("code.363");
                MsgBox.show(msgStr4, "null");
            }
            else if (ptItem.Level != checkLevel || ptItem.Strengthen != 5)
            {
                Line.SetActive(false);
                string msgStr4 = LanguageManager.Instance.GetTextValue("code.86");
                MsgBox.show(msgStr4, "null");
                UpdateCreatureInven.CreEvolutionIndex = 0;
                Util.SetButtonEnable(UIManager.UI.UI_CreStrengthenView.transform.FindChild("Btn_Strengthen").gameObject, UIManager.UI.UI_CreStrengthenView.transform.FindChild("Btn_Strengthen/Sprite").GetComponent<UISprite>(), false);
            }
            else
            {
                // Accepted material: the marker moves onto the slot and the view shows the
                // material with a fixed 100% chance.
                Line.SetActive(true);
                Line.transform.parent = obj.transform;
                Line.transform.localPosition = Vector3.zero;

                int id = UpdateCreatureInven.CreEvolutionIndex;
                PetItem clickPet = WorldData.Instance.m_playerData.GetPetByDataIndex(id);

                if (clickPet != null)
                {
                    UIManager.UI.UI_CreStrengthenView.transform.FindChild("BG_Strengthen/SubIcon").GetComponent<UISprite>().spriteName = clickPet.petData.Cre_Icon;
                    UIManager.UI.UI_CreStrengthenView.transform.FindChild("BG_Strengthen/SubIcon/Level").GetComponent<UILabel>().text = string.Format("Lv.{0}", clickPet.Level);
                    UIManager.UI.UI_CreStrengthenView.transform.FindChild("BG_Strengthen/SubIcon/Rank").GetComponent<UISprite>().spriteName = UIManager.CreatureRank(clickPet.petData.Cre_Value);
                    UIManager.UI.UI_CreStrengthenView.transform.FindChild("BG_Strengthen/SubIcon/Rank").GetComponent<UISprite>().MakePixelPerfect();
                    UIManager.UI.UI_CreStrengthenView.transform.FindChild("BG_Strengthen/SubIcon/NameBox/Name").GetComponent<UILabel>().text = ptList.Cre_Name;
                    UIManager.UI.UI_CreStrengthenView.transform.FindChild("StrengthenProb/StrengthenProbValue").GetComponent<UILabel>().text = "100%";
                    UIManager.UI.UI_CreStrengthenView.transform.FindChild("BG_Strengthen/SubIcon/Str").GetComponent<UILabel>().text = string.Format("+{0}", clickPet.Strengthen);
                }
                // Enables the shared action button for the evolution confirm.
                Util.SetButtonEnable(UIManager.UI.UI_CreStrengthenView.transform.FindChild("Btn_Strengthen").gameObject, UIManager.UI.UI_CreStrengthenView.transform.FindChild("Btn_Strengthen/Sprite").GetComponent<UISprite>(), true);
            }
        }
        else
        {
            GameDebug.Log("Click");
        }
    }

    private IEnumerator SetStrengthenAbleCreature(int dataindex)
    {
        // Lists every pet that is not in the deck and is not the main pet; rank and level are not
        // filtered. If the main pet cannot be found, the coroutine stops and the slots keep their
        // old contents.
        Line.SetActive(false);
        PetItem data = WorldData.Instance.m_playerData.GetPetByDataIndex(dataindex);

        if (data == null)
            yield break;

        AbleCreatureList.Clear();
        List<PetItem> petList = WorldData.Instance.m_playerData.GetPetList();

        for (int i = 0; i < petList.Count; i++)
        {
            PetItem pt = petList[i];
            if (!WorldData.Instance.m_playerData.m_deckData.IsInDeck(pt.DBIndex) && pt.DBIndex != dataindex)
            {
                AbleCreatureList.Add(pt);
            }
        }

        // Scrolls the view back to the start before the slot contents change.
        this.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        transform.GetComponent<UIGrid>().enabled = true;
        // Sorts ascending by Cre_Value, with ties broken by Cre_Index. For example, (value, index)
        // pairs (3,20), (5,1), (3,10) sort to (3,10), (3,20), (5,1). Reversing then gives (5,1),
        // (3,20), (3,10).
        AbleCreatureList.Sort((PetItem p1, PetItem p2) =>
        {
            if (p1.petData.Cre_Value == p2.petData.Cre_Value)
            {
                return p1.petData.Cre_Index.CompareTo(p2.petData.Cre_Index);
            }
            else
            {
                return p1.petData.Cre_Value.CompareTo(p2.petData.Cre_Value);
            }
        });

        if (b_Reverse)
        {
            AbleCreatureList.Reverse();
        }
        
        // When the slots are not ready, the coroutine only waits one frame and ends without
        // touching them.
        if (!b_Ready)
        {
            yield return null;
        }
        else
        {
            int slotCount = AbleCreatureList.Count;
            int maxCount = WorldData.Instance.m_playerData.m_petInvenData.SlotCount;
            // Exceeding inventory capacity only logs and waits a frame; filling continues
            // afterwards.
            if (AbleCreatureList.Count > maxCount)
            {
                Debug.LogError("위험 : 서버의 크리처 개체수 초과해버림 : " + AbleCreatureList.Count);
                yield return null;   //예외사항..
            }
            // With no candidates, every slot up to capacity is hidden.
            if (slotCount == 0)
            {
                for (int j = slotCount; j < maxCount; j++)
                {
                    ConditionList[j].Obj.SetActive(false);
                }
            }
            else
            {
                // Slot j receives candidate j. ClickSlot and getSlot later read back the DB index
                // written into ItemIndex here.
                for (int j = 0; j < slotCount; j++)
                {
                    //ItemIndex 값을 넣는다. (슬롯버튼 퍼시픽이 되려면 무조건 데이터 인덱스가 들어가있어야함)
                    ConditionList[j].Obj.GetComponent<InvenItemData>().ItemIndex = AbleCreatureList[j].DBIndex;
                    ConditionList[j].Name.text = AbleCreatureList[j].petData.Cre_Name;
                    ConditionList[j].Icon.spriteName = AbleCreatureList[j].petData.Cre_Icon;
                    
                    ConditionList[j].Rank.spriteName = UIManager.CreatureRank(AbleCreatureList[j].petData.Cre_Value);
                    ConditionList[j].Rank.MakePixelPerfect();
                    ConditionList[j].Lv.text = string.Format("Lv {0}", AbleCreatureList[j].Level);
                    if (AbleCreatureList[j].Strengthen == 0)
                    {
                        ConditionList[j].Strengthen.text = string.Empty;
                    }
                    else
                    {
                        ConditionList[j].Strengthen.text = string.Format("+{0}", AbleCreatureList[j].Strengthen); 
                    }
                    ConditionList[j].Obj.SetActive(true);
                }
                // Hides slots left over from a longer previous list. For example, with capacity 12
                // and 4 candidates, slots 4 to 11 are hidden.
                for (int j = slotCount; j < maxCount; j++)
                {
                    ConditionList[j].Obj.SetActive(false);
                }
            }
        }
    }

    public void OnStrengthenMsg()
    {
        string msgStr = string.Empty;
        // A material index of 0 means none is chosen, and only the no-material message is shown.
        // Otherwise one of two confirmation texts is chosen, depending on whether the main pet's
        // rank value is below the material's. Its confirm button calls StartStrengthen on this
        // object by name.
        if (UpdateCreatureInven.CreStrengthenIndex != 0)
        {
            if (WorldData.Instance.m_playerData.GetPetByDataIndex(UpdateCreatureInven.ClickCreatureIndex).petData.Cre_Value < WorldData.Instance.m_playerData.GetPetByDataIndex(UpdateCreatureInven.CreStrengthenIndex).petData.Cre_Value)
            {
                msgStr = LanguageManager.Instance.GetTextValue("code.421");
            }
            else
            {
                msgStr = LanguageManager.Instance.GetTextValue("code.87");
            }
            MsgBox.show(msgStr, BtnType.TwoBTN, LanguageManager.Instance.GetTextValue("code.8"), this.gameObject, "StartStrengthen", MsgBox.LABEL, MsgBox.instance.gameObject, MsgBox.FUNC_NAME, LanguageManager.Instance.GetTextValue("Txt_Cre_Enhance"));
        }
        else
        {
            msgStr = LanguageManager.Instance.GetTextValue("code.88");
            MsgBox.show(msgStr, "null");
        }
    }

    private void StartStrengthen()
    {
        // Only the material pet is checked here. If CheckPetSkillReset returns false, the player
        // is offered the skill window for that pet instead of the request being sent.
        if (WorldData.Instance.m_playerData.CheckPetSkillReset(UpdateCreatureInven.CreStrengthenIndex) == false)
        {
            m_moveToSkillUIPetIndex = UpdateCreatureInven.CreStrengthenIndex;
            string body = LanguageManager.Instance.GetTextValue("code.586");
            string title1 = LanguageManager.Instance.GetTextValue("code.272");
            MsgBox.show(body, BtnType.TwoBTN, title1, this.gameObject, "MoveToSkillStrengthenUI", MsgBox.LABEL, MsgBox.instance.gameObject, MsgBox.FUNC_NAME, "null");
        }
        else
        {
            StartCoroutine(PetStrengthenAPI());
        }
    }

    private IEnumerator PetStrengthenAPI()
    {
     
        // Sends the main and material DB indices. nExecute fills r while this coroutine waits for
        // it.
        WWWForm form = new WWWForm();
        form.AddField("mother_pet", UpdateCreatureInven.ClickCreatureIndex);
        form.AddField("material_pet", UpdateCreatureInven.CreStrengthenIndex);
        ResponseData r = new ResponseData();
        yield return StartCoroutine(NetworkConnect.Instance.nExecute(netURL.PET_PETSTRENGTHEN, r, form, false));

        JSONNode node = r.node;
        // When isOK is false, nothing more happens here. A response code of 100 takes the success
        // path.
        if (r.isOK)
        {
            if (r.responseCode == 100)
            {
                BackgroundManager.m_ableBackButton = true;
                EventQuest.instance.RegisterCompleteQuest(node, true);
                GameUtils.GameDebug.Log(node["strengthen_info"]["result"].AsInt);
                // A result of 0 is treated as a failure and any other value as a success when
                // IsFailed is chosen below.
                int resultNum = node["strengthen_info"]["result"].AsInt;
                byte resultStrengthen = node["strengthen_info"]["strengthen"].AsByte;
                float resultPercent = node["strengthen_info"]["StrengthenPoint"].AsFloat;
                // Gold is replaced by the server's value rather than deducted locally.
                WorldData.Instance.m_playerData.Gold = node["strengthen_info"]["GarmunMoney"].AsInt;
                BackgroundManager.CHANGE = true;

                UIManager.UI.UI_CreStrengthenView.transform.FindChild("BG_Strengthen/MainIcon/Str").GetComponent<UILabel>().text = string.Format("+{0}", resultStrengthen);
                // The next price comes from MainValue and the new strengthen level. The sub icon
                // and chance label are then cleared, so a new material must be picked before the
                // next attempt.
                UpdateCreatureInven.CreStrengthenPrice = Formula.CreatureStrengthenGold(MainValue, resultStrengthen);
                UIManager.UI.UI_CreStrengthenView.transform.FindChild("NeedGold/NeedGoldValue").GetComponent<UILabel>().text = string.Format("{0}", UtilLabel.GoodsLabel(UpdateCreatureInven.CreStrengthenPrice));
                UIManager.UI.UI_CreStrengthenView.transform.FindChild("BG_Strengthen/SubIcon").GetComponent<UISprite>().spriteName = "Slot_Empty";
                UIManager.UI.UI_CreStrengthenView.transform.FindChild("StrengthenProb/StrengthenProbValue").GetComponent<UILabel>().text = string.Empty;
                Global.STRENGTHEN = true;
                Define.TrySuccess IsFailed = (resultNum == 0 ? Define.TrySuccess.FAILED : Define.TrySuccess.SUCCESS);

                PetItem data = WorldData.Instance.m_playerData.GetPetByDataIndex(UpdateCreatureInven.ClickCreatureIndex);

                if (data != null)
                {
                    // The achievement increment is sent only for this exact rank value and
                    // strengthen result.
                    if (data.petData.Cre_Value == 6 && resultStrengthen == 10)
                    {
                        GooglePlayServiceManager.Instance.IncrementAchievement(GooglePlayServiceManager.AchievementType.CREATURE_7_10, 0);
                    }
                }

                // The local main pet takes the server's strengthen level and point before the
                // result sequence plays. The material is looked up first so that it can be passed
                // to the sequence.
                PetItem motherPet = WorldData.Instance.m_playerData.GetPetByDataIndex(UpdateCreatureInven.ClickCreatureIndex);
                motherPet.Strengthen = resultStrengthen;
                motherPet.StrengthenPoint = resultPercent;
                PetItem materialPet = WorldData.Instance.m_playerData.GetPetByDataIndex(UpdateCreatureInven.CreStrengthenIndex);
                
                yield return StartCoroutine(UIManager.UI.DirctCreatureReady(Define.TryType.CreStrengthen, motherPet, materialPet, WorldData.Instance.m_playerData.GetPetByDataIndex(UpdateCreatureInven.ClickCreatureIndex).TableIndex, IsFailed));
            }
            else if (r.responseCode.Equals(-3229))
            {
                m_moveToSkillUIPetIndex = UpdateCreatureInven.CreStrengthenIndex;
                string body = LanguageManager.Instance.GetTextValue("code.586");
                string title1 = LanguageManager.Instance.GetTextValue("code.272");
                MsgBox.show(body, BtnType.TwoBTN, title1, this.gameObject, "MoveToSkillStrengthenUI", MsgBox.LABEL, MsgBox.instance.gameObject, MsgBox.FUNC_NAME, "null");
            }
            else
            {
                // Any other code shows the error box with the request URL and code.
                MsgBox.showBugMsg(r.url, r.responseCode);
            }
        }
    }

    public float Prob(int sub, int main)
    {
        // Maps the rank gap (material minus main) to a percent chance. Gaps -1 to -6 give 50, 30,
        // 10, 3, 1 and 0; every other gap gives 100, including 0, positive gaps and gaps below -6.
        // For example, sub 4 and main 5 give 50, while sub 0 and main 7 give 100.
        int Value = sub - main;
        float Prob = 0;
        switch(Value)
        {
            case -1:
                Prob = 50f;
                break;
            case -2:
                Prob = 30f;
                break;
            case -3:
                Prob = 10f;
                break;
            case -4:
                Prob = 3f;
                break;
            case -5:
                Prob = 1f;
                break;
            case -6:
                Prob = 0f;
                break;
            default:
                Prob = 100f;
                break;
        }

        return Prob;
    }

    /// <summary>
    /// 진화 가능개체 검색을 위한 코루틴
    /// </summary>
    private IEnumerator EvolutionAbleCreature(int dataindex)
    {
        // Same flow as the strengthen fill, but a candidate must be exactly at the level required
        // for the main pet's rank value, at strengthen 5, outside the deck, and not the main pet
        // itself.
        Line.SetActive(false);
        PetItem data = WorldData.Instance.m_playerData.GetPetByDataIndex(dataindex);

        if (data == null)
            yield break;

        AbleCreatureList.Clear();        

        //check가능한 데이터 리스트 만들기
        int checkLevel = UIManager.ValueOfLevel(data.petData.Cre_Value);       

        // The required level is computed once from the main pet's rank value and compared against
        // every pet.
        List<PetItem> petList = WorldData.Instance.m_playerData.GetPetList();
        for (int i = 0; i < petList.Count; i++)
        {
            PetItem pt = petList[i];
            if (pt.Level == checkLevel
                && pt.Strengthen == 5
                && !WorldData.Instance.m_playerData.m_deckData.IsInDeck(pt.DBIndex)
                && pt.DBIndex != dataindex
                )
            {
                AbleCreatureList.Add(pt);
            }
        }

        // Scroll reset, sorting, reversal and slot writing match the strengthen fill.
        this.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        transform.GetComponent<UIGrid>().enabled = true;

        AbleCreatureList.Sort((PetItem p1, PetItem p2) =>
        {
            if (p1.petData.Cre_Value == p2.petData.Cre_Value)
            {
                return p1.petData.Cre_Index.CompareTo(p2.petData.Cre_Index);
            }
            else
            {
                return p1.petData.Cre_Value.CompareTo(p2.petData.Cre_Value);
            }
        });

        if (b_Reverse)
        {
            AbleCreatureList.Reverse();
        }

        if (!b_Ready)
        {
            yield return null;
        }
        else
        {
            int slotCount = AbleCreatureList.Count;
            int maxCount = WorldData.Instance.m_playerData.m_petInvenData.SlotCount;
            if (AbleCreatureList.Count > maxCount)
            {
                Debug.LogError("위험 : 서버의 크리처 개체수 초과해버림 : " + AbleCreatureList.Count);
                yield return null;   //예외사항..
            }
            if (slotCount == 0)
            {
                for (int j = slotCount; j < maxCount; j++)
                {
                    ConditionList[j].Obj.SetActive(false);
                }
            }
            else
            {
                for (int j = 0; j < slotCount; j++)
                {
                    //ItemIndex 값을 넣는다. (슬롯버튼 퍼시픽이 되려면 무조건 데이터 인덱스가 들어가있어야함)
                    ConditionList[j].Obj.GetComponent<InvenItemData>().ItemIndex = AbleCreatureList[j].DBIndex;
                    // Name, icon and rank are read from the pet table by TableIndex, and level and
                    // strengthen come from a fresh lookup by DB index.
                    PetData pt = XMLSingleton.Instance.FindPetList(AbleCreatureList[j].TableIndex);
                    ConditionList[j].Name.text = pt.Cre_Name;
                    ConditionList[j].Icon.spriteName = pt.Cre_Icon;
                    ConditionList[j].Rank.spriteName = UIManager.CreatureRank(pt.Cre_Value);
                    ConditionList[j].Rank.MakePixelPerfect();
                    
                    PetItem petItem = WorldData.Instance.m_playerData.GetPetByDataIndex(AbleCreatureList[j].DBIndex);
                    ConditionList[j].Lv.text = string.Format("Lv {0}", petItem.Level);
                    if (petItem.Strengthen == 0)
                    {
                        ConditionList[j].Strengthen.text = string.Empty;
                    }
                    else
                    {
                        ConditionList[j].Strengthen.text = string.Format("+{0}", petItem.Strengthen);
                    }
                    ConditionList[j].Obj.SetActive(true);
                }
                for (int j = slotCount; j < maxCount; j++)
                {
                    ConditionList[j].Obj.SetActive(false);
                }
            }
        }
    }

    private IEnumerator EvolutionAble(int ableIndex)
    {
        // Asks the server for matching pets and builds the candidate list from the reply. Each
        // built item carries only its DB index, table index and table data.
        WWWForm form = new WWWForm();
        form.AddField("pet_index", ableIndex);
        ResponseData r = new ResponseData();
        yield return StartCoroutine(NetworkConnect.Instance.nExecute(netURL.PET_SEARCHINGPET, r, form, false));

        JSONNode node = r.node;
        int err = r.responseCode;

        // If isOK is false, the list is not cleared, and the sort and display below run on its
        // previous contents.
        if (r.isOK)
        {
            if (err == 100)
            {
                Line.SetActive(false);
                AbleCreatureList.Clear();
                for (int i = 0; i < node.Count; i++)
                {
                    PetItem pet = new PetItem();
                    pet.DBIndex = node[i]["id"].AsInt;
                    pet.TableIndex = node[i]["PetIndex"].AsShort;
                    pet.petData = XMLSingleton.Instance.FindPetList(pet.TableIndex);
                    AbleCreatureList.Add(pet);
                }
            }
            else
            {
                // Any code other than 100 shows the error box and stops before the slots change.
                MsgBox.showBugMsg(r.url, r.responseCode);
                yield break;
            }
        }

        this.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        transform.GetComponent<UIGrid>().enabled = true;
        AbleCreatureList.Sort((PetItem p1, PetItem p2) =>
        {
            if (p1.petData.Cre_Value == p2.petData.Cre_Value)
            {
                return p1.petData.Cre_Index.CompareTo(p2.petData.Cre_Index);
            }
            else
            {
                return p1.petData.Cre_Value.CompareTo(p2.petData.Cre_Value);
            }
        });

        if (b_Reverse)
        {
            AbleCreatureList.Reverse();
        }

        if (!b_Ready)
        {
            yield return null;
        }
        else
        {
            int slotCount = AbleCreatureList.Count;
            int maxCount = WorldData.Instance.m_playerData.m_petInvenData.SlotCount;
            if (AbleCreatureList.Count > maxCount)
            {
                Debug.LogError("위험 : 서버의 크리처 개체수 초과해버림 : " + AbleCreatureList.Count);
                yield return null;   //예외사항..
            }
            if (slotCount == 0)
            {
                for (int j = slotCount; j < maxCount; j++)
                {
                    ConditionList[j].Obj.SetActive(false);
                }
            }
            else
            {
                for (int j = 0; j < slotCount; j++)
                {
                    GameDebug.Log(j + "는 " + ConditionList[j].Obj);
                    //ItemIndex 값을 넣는다. (슬롯버튼 퍼시픽이 되려면 무조건 데이터 인덱스가 들어가있어야함)
                    ConditionList[j].Obj.GetComponent<InvenItemData>().ItemIndex = AbleCreatureList[j].DBIndex;
                    PetData pt = XMLSingleton.Instance.FindPetList(AbleCreatureList[j].TableIndex);
                    ConditionList[j].Name.text = pt.Cre_Name;
                    ConditionList[j].Icon.spriteName = pt.Cre_Icon;
                    ConditionList[j].Rank.spriteName = UIManager.CreatureRank(pt.Cre_Value);
                    ConditionList[j].Rank.MakePixelPerfect();

                    // Level and strengthen come from the player's own pet record, because the
                    // items built from the reply do not carry them.
                    PetItem petItem = WorldData.Instance.m_playerData.GetPetByDataIndex(AbleCreatureList[j].DBIndex);
                    ConditionList[j].Lv.text = string.Format("Lv {0}", petItem.Level);
                    if (petItem.Strengthen == 0)
                    {
                        ConditionList[j].Strengthen.text = string.Empty;
                    }
                    else
                    {
                        ConditionList[j].Strengthen.text = string.Format("+{0}", petItem.Strengthen);
                    }
                    ConditionList[j].Obj.SetActive(true);
                }
                // Hides the slots beyond the returned list, up to inventory capacity.
                for (int j = slotCount; j < maxCount; j++)
                {
                    ConditionList[j].Obj.SetActive(false);
                }
            }
        }
    }

    void StartEvolution()
    {
        // Confirmation box whose confirm button calls GoEvolution on this object by name.
        string body = LanguageManager.Instance.GetTextValue("code.566");
        string title1 = LanguageManager.Instance.GetTextValue("code.38");
        MsgBox.show(body, BtnType.TwoBTN, title1, this.gameObject, "GoEvolution", MsgBox.LABEL, MsgBox.instance.gameObject, MsgBox.FUNC_NAME, LanguageManager.Instance.GetTextValue("Txt_Cre_composite"));
    }



    void GoEvolution()
    {
        // Checks the main pet first and then the material. The first one that fails
        // CheckPetSkillReset is stored and offered in the skill window; the request is sent only
        // when both pass.
        if (WorldData.Instance.m_playerData.CheckPetSkillReset(UpdateCreatureInven.ClickCreatureIndex) == false)
        {
            m_moveToSkillUIPetIndex = UpdateCreatureInven.ClickCreatureIndex;
            string body = LanguageManager.Instance.GetTextValue("code.583");
            string title1 = LanguageManager.Instance.GetTextValue("code.272");
            MsgBox.show(body, BtnType.TwoBTN, title1, this.gameObject, "MoveToSkillStrengthenUI", MsgBox.LABEL, MsgBox.instance.gameObject, MsgBox.FUNC_NAME, "null");
        }
        else if (WorldData.Instance.m_playerData.CheckPetSkillReset(UpdateCreatureInven.CreEvolutionIndex) == false)
        {
            m_moveToSkillUIPetIndex = UpdateCreatureInven.CreEvolutionIndex;
            string body = LanguageManager.Instance.GetTextValue("code.583");
            string title1 = LanguageManager.Instance.GetTextValue("code.272");
            MsgBox.show(body, BtnType.TwoBTN, title1, this.gameObject, "MoveToSkillStrengthenUI", MsgBox.LABEL, MsgBox.instance.gameObject, MsgBox.FUNC_NAME, "null");
        }
        else
        {
            StartCoroutine(PetEvolutionAPI());
        }
    }

    //크리처 진화 API
    private IEnumerator PetEvolutionAPI()
    {
        // Sends the main and material DB indices for evolution and waits for r to be filled.
        WWWForm form = new WWWForm();
        form.AddField("mother_pet", UpdateCreatureInven.ClickCreatureIndex);
        form.AddField("material_pet", UpdateCreatureInven.CreEvolutionIndex);
        ResponseData r = new ResponseData();
        yield return StartCoroutine(NetworkConnect.Instance.nExecute(netURL.PET_PETEVOLUTION, r, form, false));

        JSONNode node = r.node;
        int err = r.responseCode;

        if (r.isOK)
        {
            if (err == 100)
            {
                BackgroundManager.m_ableBackButton = true;
                // The server returns the new pet's DB index and table index. Both are added to the
                // inventory and the collection before the result sequence plays.
                int resultDataIndex = node["evolution_info"]["DataIndex"].AsInt;
                int resultXmlIndex = node["evolution_info"]["Cre_Index"].AsInt;
                EventQuest.instance.RegisterCompleteQuest(node, true);
                RetentionManager.retention(RetentionManager.COMBIN_CREATURE, resultXmlIndex.ToString());
                Global.EVOLUTION = true;

                // Both source pets are looked up before the new pet is added, so they can be
                // handed to the result sequence.
                PetItem motherPet = WorldData.Instance.m_playerData.GetPetByDataIndex(UpdateCreatureInven.ClickCreatureIndex);
                PetItem materialPet = WorldData.Instance.m_playerData.GetPetByDataIndex(UpdateCreatureInven.CreEvolutionIndex);
                WorldData.Instance.m_playerData.m_petInvenData.AddNewPetItem(resultDataIndex, resultXmlIndex);           //크리처 추가
                WorldData.Instance.m_playerData.m_petCollectData.SetCollectData(resultXmlIndex, false);
                yield return StartCoroutine(UIManager.UI.DirctCreatureReady(Define.TryType.CreEvolution, motherPet, materialPet, resultXmlIndex, Define.TrySuccess.SUCCESS));
                // The back-button flag is set true before the sequence and false again after it
                // finishes.
                BackgroundManager.m_ableBackButton = false;
            }
            else if (err.Equals(-3229))
            {
                // Points the skill window at the main pet when it fails the check, and otherwise
                // at the material.
                if (WorldData.Instance.m_playerData.CheckPetSkillReset(UpdateCreatureInven.ClickCreatureIndex) == false)
                {
                    m_moveToSkillUIPetIndex = UpdateCreatureInven.ClickCreatureIndex;
                }
                else
                {
                    m_moveToSkillUIPetIndex = UpdateCreatureInven.CreEvolutionIndex;
                }
                string body = LanguageManager.Instance.GetTextValue("code.583");
                string title1 = LanguageManager.Instance.GetTextValue("code.272");
                MsgBox.show(body, BtnType.TwoBTN, title1, this.gameObject, "MoveToSkillStrengthenUI", MsgBox.LABEL, MsgBox.instance.gameObject, MsgBox.FUNC_NAME, "null");
            }
            else
            {
                MsgBox.showBugMsg(r.url, r.responseCode);
            }
        }
    }

    public void ReverseOfSort()
    {
        // Index of the chosen popup entry. Index 0 sets b_Reverse true, so the highest rank value
        // comes first; index 1 keeps ascending order. Any other index changes nothing. Both
        // handled cases rebuild the list for the current mode.
        var i = UIPopupList.current.items.IndexOf(UIPopupList.current.value);

        switch (i)
        {
            case 0:     //오름차순
                b_Reverse = true;
                if (Global.CheckBtn == Define.UIButtonFunction.Evolution)
                {
                    StartCoroutine(EvolutionAbleCreature(UpdateCreatureInven.ClickCreatureIndex));
                }
                else if (Global.CheckBtn == Define.UIButtonFunction.Strengthen)
                {
                    StartCoroutine(SetStrengthenAbleCreature(UpdateCreatureInven.ClickCreatureIndex));
                }
                break;
            case 1:     //내림차순
                b_Reverse = false;
                if (Global.CheckBtn == Define.UIButtonFunction.Evolution)
                {
                    StartCoroutine(EvolutionAbleCreature(UpdateCreatureInven.ClickCreatureIndex));
                }
                else if (Global.CheckBtn == Define.UIButtonFunction.Strengthen)
                {
                    StartCoroutine(SetStrengthenAbleCreature(UpdateCreatureInven.ClickCreatureIndex));
                }
                break;
        }
    }

    void ExitCreStrengthen()
    {
        // Closes the strengthen view and shows the deck model again.
        UIManager.UI.UI_CreStrengthenView.SetActive(false);
        ModelGroup.Instance.Model_Deck.SetActive(true);
    }

    public void MoveToSkillStrengthenUI()
    {
        // Closes the open box, then opens the skill window for the pet stored before the prompt.
        // That pet's index is also written as a string to UpdateDeckModel.EquipObjType.
        MsgBox.closePopup();
        UpdateDeckModel.EquipObjType = m_moveToSkillUIPetIndex.ToString();
        UIManager.UI.UI_SkillStrengthen.OpenWindow(false, m_moveToSkillUIPetIndex);
    }
}
