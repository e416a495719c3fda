/*
 * Shows the outcome panel after a pet strengthen or evolution animation and, on close, resets the
 * pet screens that started it. The direction window starts ShowResultUI once the result model
 * exists. ShowResultUI sets the rank marker and calls back that window's ShowResultEffect. It
 * plays a clip on the result model and fills the title, plus a before/after stat panel for a
 * successful strengthen. The pet it stores is read again by CloseWindow. CloseWindow also closes
 * the direction window, clears the strengthen or evolution flags and restores the inventory and
 * model views. Init must run first, since it looks up every label.
 */
using UnityEngine;
using System.Collections;
using Define;

public class CreatureResultWindow : WindowBase
{
    /// <summary>
    /// Pet shown in the result; kept so CloseWindow can check its strengthen level.
    /// </summary>
    private PetItem m_resultPet = null;

    // 알림 UI
    private UISprite m_resultTextSpr = null;
    private UILabel m_resultText = null;
    private UIButton m_okBtn = null;
    private UILabel m_resultStrengthen = null;
    /// <summary>
    /// Panel holding the before and after strengthen, attack and HP values. The eight value labels
    /// below are looked up beneath it.
    /// </summary>
    private Transform m_resultBG = null;
    private UILabel m_beforeStr = null;
    private UILabel m_beforeMinAtk = null;
    private UILabel m_beforeMaxAtk = null;
    private UILabel m_beforeHP = null;
    private UILabel m_afterStr = null;
    private UILabel m_afterMaxAtk = null;
    private UILabel m_afterMinAtk = null;
    private UILabel m_afterHP = null;

    /// <summary>
    /// Finds each widget by its path under this window; the eight stat labels are the Value
    /// children of named rows under BG_Info.
    /// </summary>
    public override void Init(string layerName = "Window", string titleName = "", bool showBackground = false, bool showModel = false, bool beforeUI = true)
    {
        base.Init(layerName, titleName, showBackground, showModel, beforeUI);

        //--- 결과 알림창 초기화 ---//
        m_resultTextSpr = m_transform.FindChild("Dirct_Text/Sprite").GetComponent<UISprite>();
        m_resultText = m_transform.FindChild("Dirct_Text/Label").GetComponent<UILabel>();
        m_okBtn = m_transform.FindChild("Btn_OK").GetComponent<UIButton>();
        m_resultStrengthen = m_transform.FindChild("ResultStrengthen").GetComponent<UILabel>();
        m_resultBG = m_transform.FindChild("BG_Info");
        m_beforeStr = m_resultBG.FindChild("BeforeStrengthen/Value").GetComponent<UILabel>();
        m_beforeMinAtk = m_resultBG.FindChild("BeforeMinAtk/Value").GetComponent<UILabel>();
        m_beforeMaxAtk = m_resultBG.FindChild("BeforeMaxAtk/Value").GetComponent<UILabel>();
        m_beforeHP = m_resultBG.FindChild("BeforeHP/Value").GetComponent<UILabel>();
        m_afterStr = m_resultBG.FindChild("AfterStrengthen/Value").GetComponent<UILabel>();
        m_afterMinAtk = m_resultBG.FindChild("AfterMinAtk/Value").GetComponent<UILabel>();
        m_afterMaxAtk = m_resultBG.FindChild("AfterMaxAtk/Value").GetComponent<UILabel>();
        m_afterHP = m_resultBG.FindChild("AfterHP/Value").GetComponent<UILabel>();
    }

    /// <summary>
    /// For a strengthen, the pet's Strengthen must already hold the new level, because the panel
    /// shows it as the after value and one less as the before value. resultModel needs an animation
    /// with clip "11" for a successful strengthen and clip "10" for a failure.
    /// </summary>
    public IEnumerator ShowResultUI(PetItem resultPet, GameObject resultModel, Define.TrySuccess flag, Define.TryType type, float delay)
    {
        this.OpenWindow();
        m_resultPet = resultPet;

        // Removes any Ani_Rank child left from an earlier showing before a new rank is set.
        if (null != m_transform.FindChild("Ani_Rank"))
        {
            Destroy(m_transform.FindChild("Ani_Rank").gameObject);
        }

        // Cre_Value 0 to 6 maps to Rank01 to Rank07, e.g. 2 gives Rank03; any other value sets no
        // rank here.
        switch (m_resultPet.petData.Cre_Value)
        {
            case 0:
                {
                    UIManager.SetRewardCreatureRank("Rank01", SetRankPosType.ActionCreature);
                    break;
                }
            case 1:
                {
                    UIManager.SetRewardCreatureRank("Rank02", SetRankPosType.ActionCreature);
                    break;
                }
            case 2:
                {
                    UIManager.SetRewardCreatureRank("Rank03", SetRankPosType.ActionCreature);
                    break;
                }
            case 3:
                {
                    UIManager.SetRewardCreatureRank("Rank04", SetRankPosType.ActionCreature);
                    break;
                }
            case 4:
                {
                    UIManager.SetRewardCreatureRank("Rank05", SetRankPosType.ActionCreature);
                    break;
                }
            case 5:
                {
                    UIManager.SetRewardCreatureRank("Rank06", SetRankPosType.ActionCreature);
                    break;
                }
            case 6:
                {
                    UIManager.SetRewardCreatureRank("Rank07", SetRankPosType.ActionCreature);
                    break;
                }
        }

        // Cleared first so text from a previous result does not remain. The strengthen text is
        // filled again only on a successful strengthen.
        m_resultText.text = string.Empty;
        m_resultStrengthen.text = string.Empty;

        // Only SUCCESS and FAILED are handled. Any other value leaves both texts empty and the
        // stat panel as it was.
        if (TrySuccess.SUCCESS == flag)
        {
            // Swaps the direction window's in-progress effect for the success effect, for
            // strengthen and evolution alike.
            UIManager.UI.UI_CreDirectionWindow.ShowResultEffect(flag);

            if (TryType.CreStrengthen == type)
            {
                // Clip "11" plays once here, while the failure branch loops clip "10".
                resultModel.animation.Play("11");

                m_resultTextSpr.spriteName = "HightLine01";
                
                // Success title styling. The evolution success branch repeats these three colors,
                // and failure sets its own.
                m_resultText.gradientBottom = Util.SetColorRGB(199f, 119f, 0f, 255f);
                m_resultText.gradientTop = Util.SetColorRGB(255f, 249f, 51f, 255f);
                m_resultText.effectColor = Util.SetColorRGB(96f, 57f, 00f, 255f);
                m_resultText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.25");
                m_resultStrengthen.text = string.Format("+{0}", m_resultPet.Strengthen);

                // Both stat sets use the same level and table index and differ only in strengthen:
                // one less than the current value, then the current value. E.g. a pet at
                // Strengthen 3 shows 2 and 3, each with the HP and attack from its own call.
                GameAbility before_ab = Formula.SetAbilitySetting(TargetType.CreatureType, m_resultPet.Level,
                m_resultPet.TableIndex, (short)(m_resultPet.Strengthen - 1), m_resultPet);
                GameAbility after_ab = Formula.SetAbilitySetting(TargetType.CreatureType, m_resultPet.Level,
                m_resultPet.TableIndex, (short)m_resultPet.Strengthen, m_resultPet);
                m_beforeStr.text = string.Format("{0}", m_resultPet.Strengthen - 1);
                m_afterStr.text = string.Format("{0}", m_resultPet.Strengthen);
                m_beforeHP.text = string.Format("{0}", before_ab.Total_HP);
                m_afterHP.text = string.Format("{0}", after_ab.Total_HP);
                m_beforeMinAtk.text = string.Format("{0}", before_ab.Total_minAtk);
                m_afterMinAtk.text = string.Format("{0}", after_ab.Total_minAtk);
                m_beforeMaxAtk.text = string.Format("{0}", before_ab.Total_maxAtk);
                m_afterMaxAtk.text = string.Format("{0}", after_ab.Total_maxAtk);

                // The panel is hidden for 1.5 s and then shown, so the stats appear after the
                // title. ShowResult does not wait on this, since it starts the coroutine without
                // yielding.
                m_resultBG.gameObject.SetActive(false);
                
                yield return new WaitForSeconds(1.5f);

                m_resultBG.gameObject.SetActive(true);
            }
            else if (TryType.CreEvolution == type)
            {
                m_resultTextSpr.spriteName = "HightLine01";

                m_resultText.gradientBottom = Util.SetColorRGB(199f, 119f, 0f, 255f);
                m_resultText.gradientTop = Util.SetColorRGB(255f, 249f, 51f, 255f);
                m_resultText.effectColor = Util.SetColorRGB(96f, 57f, 00f, 255f);
                m_resultText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.27");

                // Evolution success shows only the title; the stat panel stays hidden.
                m_resultBG.gameObject.SetActive(false);
            }
        }
        else if (TrySuccess.FAILED == flag)
        {
            // The failure clip loops until the result model is destroyed, which happens when this
            // window's CloseWindow closes the direction window.
            resultModel.animation.Play("10");
            resultModel.animation["10"].wrapMode = WrapMode.Loop;

            UIManager.UI.UI_CreDirectionWindow.ShowResultEffect(flag);

            m_resultTextSpr.spriteName = "HightLine02";

            m_resultText.gradientBottom = Util.SetColorRGB(248f, 149f, 00f, 255f);
            m_resultText.gradientTop = Util.SetColorRGB(172f, 00f, 00f, 255f);
            m_resultText.effectColor = Util.SetColorRGB(254f, 227f, 187f, 255f);
            m_resultText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.26");

            m_resultBG.gameObject.SetActive(false);
        }    
    }

    /// <summary>
    /// Does nothing while the block panel is active. A close request made then is dropped, not
    /// deferred.
    /// </summary>
    public override void CloseWindow()
    {
        if (!BlockPannel.instance.panel.gameObject.activeSelf)
        {
            // Closes this window and then the direction window, whose CloseWindow destroys the pet
            // models and effect.
            base.CloseWindow();

            // 강화 연출 try 창 닫기
		    UIManager.UI.UI_CreDirectionWindow.CloseWindow();

            // --- 펫 이펙트 화면 종료 상황 체크하기 ---  //
            UIManager.UI.BG_EffectView.SetActive(false);
            
            // --- 펫 3D 모델 뒷 배경 화면 화면 닫기 ---       //
            BackgroundManager.instance.BackUI.SetActive(true);

            // After a strengthen, the flag is reset and the inventory click index returns to 0. A
            // pet above Strengthen 4, e.g. 5, closes the strengthen view and removes the rotating
            // model's render texture. At 4 or below the view stays open, the main deck model is
            // hidden and the sub icon slot is emptied.
            if (Global.STRENGTHEN)
            {
                Global.STRENGTHEN = false;

                // --- 클릭 인벤 인덱스 초기화 ---   //            
                UpdateCreatureInven.CreStrengthenIndex = 0;

                // --- 펫 강화도 체크하기  --    //
                if (m_resultPet.Strengthen > 4)
                {
                    // --- 펫 강화 비우기 ---   //
                    UIManager.UI.UI_CreStrengthenView.SetActive(false);

                    // --- 펫 3D 강화 모델 회전의 RenderTexture 닫기 ---   //                
                    BackgroundManager.RemoveDicBS();
                }
                else
                {
                    // --- 펫 강화 비우고 다시 갱신 ---    //
                    UIManager.UI.UI_CreStrengthenView.SetActive(true);

                    // --- 메인 3D주인공 창 숨기기 --- //
                    Singleton<ModelGroup>.Instance.Model_Deck.SetActive(false);                 
                    
                    // --- 펫 3D 강화 모델 회전 Sprite 보여주기 ---    //
                    UIManager.UI.UI_CreStrengthenView.transform.FindChild("BG_Strengthen/SubIcon").GetComponent<UISprite>().spriteName = "Empty_Icon";
                    // Along with the icon name set just above, these lines blank the slot's level,
                    // rank, name and strengthen text.
                    UIManager.UI.UI_CreStrengthenView.transform.FindChild("BG_Strengthen/SubIcon/Level").GetComponent<UILabel>().text = string.Empty;
                    UIManager.UI.UI_CreStrengthenView.transform.FindChild("BG_Strengthen/SubIcon/Rank").GetComponent<UISprite>().spriteName = "x";
                    UIManager.UI.UI_CreStrengthenView.transform.FindChild("BG_Strengthen/SubIcon/NameBox/Name").GetComponent<UILabel>().text = string.Empty;
                    UIManager.UI.UI_CreStrengthenView.transform.FindChild("BG_Strengthen/SubIcon/Str").GetComponent<UILabel>().text = string.Empty;
                }
            }

            // Checked separately from the strengthen flag, so if both are set both resets run.
            // Evolution always closes the strengthen view and its render texture. It then rebuilds
            // the inventory with the sort for the current filter kind; a kind other than the four
            // listed leaves the list unchanged.
            if (Global.EVOLUTION)
            {
                Global.EVOLUTION = false;

                // --- 클릭 펫 강화 3D 모델 비우기 ---   //
                UIManager.UI.UI_CreStrengthenView.SetActive(false);
                
                // --- 클릭 인벤 인덱스 초기화 ---   //
                UpdateCreatureInven.ClickCreatureIndex = 0;

                // --- 클릭 펫 강화 3D 모델 비우기 ---   //
                UIManager.UI.UI_CreStrengthenView.SetActive(false);
               
                // --- 펫 3D 진화 모델 회전 RenderTexture 닫기 ---    //
                BackgroundManager.RemoveDicBS();
                               
                // --- 펫 인벤토리 다시 갱신하기 ---   //
                if (UpdateCreatureInven._UpdateCreatureInven.FilterKind == CreFilterKind.Grade)
                {
                    UpdateCreatureInven._UpdateCreatureInven.CreatureOfGrade();
                }
                else if (UpdateCreatureInven._UpdateCreatureInven.FilterKind == CreFilterKind.Level)
                {
                    UpdateCreatureInven._UpdateCreatureInven.CreatureOfLevel();
                }
                else if (UpdateCreatureInven._UpdateCreatureInven.FilterKind == CreFilterKind.Strengthen)
                {
                    UpdateCreatureInven._UpdateCreatureInven.CreatureOfStrengthen();
                }
                else if (UpdateCreatureInven._UpdateCreatureInven.FilterKind == CreFilterKind.get)
                {
                    UpdateCreatureInven._UpdateCreatureInven.CreatureOfGet();
                }
            }
    
            // 튜토리얼에서 펫에대한 이어짐
            BackgroundManager.m_ableBackButton = false;
            EventQuest.b_nearQuest = true;
            // Runs on every close that passes the block panel check, whichever flag was set. It
            // turns off the back button, sets the near-quest flag and advances the tutorial.
            NewTutorialManger.instance.Next(); 
        }
    }
}
