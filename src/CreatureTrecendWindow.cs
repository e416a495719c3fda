/*
 * Runs the short showing for a pet transcend step and restores the scene afterwards.
 * DirctCreatureOverReady empties the shared transcend model anchor and builds the pet's model
 * there. It shows an in-progress effect for Define.TrencendTime seconds, then switches the model's
 * clip and adds a Rank07 marker named Ani_Rank under this window. Last, it reveals the result
 * text, the strengthen value and the OK button. CloseWindow undoes this, and when the block panel
 * is hidden it also refreshes the EventTrencend found in Init.
 */
using UnityEngine;
using System.Collections;
using Define;

public class CreatureTrecendWindow : WindowBase
{
    /// <summary>
    /// Found once in Init by an absolute scene path; CloseWindow asks it to refresh its UI.
    /// </summary>
    private EventTrencend m_EventTrencend;
    private GameObject m_button;
    private UILabel m_strLabel, m_resultLabel;
    /// <summary>
    /// In-progress effect, built on the first showing and kept; later showings only reactivate it.
    /// </summary>
    private Transform m_effect;
    public int m_needStone=0, m_needPrice=0;

    /// <summary>
    /// Looks up the OK button, the labels and EventTrencend. m_effect starts null, so the first
    /// showing builds the effect.
    /// </summary>
    public override void Init(string layerName = "Window", string titleName = "", bool showBackground = false, bool showModel = false, bool beforeUI = true)
    {
        base.Init(layerName, titleName, showBackground, showModel, beforeUI);
        //--초기화--

        m_button = m_transform.FindChild("Btn_OK").gameObject;
        m_strLabel =m_transform.FindChild("STR").GetComponent<UILabel>();
        m_resultLabel = m_transform.FindChild("Dirct_Text/Label").GetComponent<UILabel>();
        m_EventTrencend = GameObject.Find("UI Root (2D)/Camera_2/Anchor/EventTrencend").GetComponent<EventTrencend>();
        m_effect = null;
    }

    /// <summary>
    /// petdata supplies the model name and scale, and str is shown as "+str", e.g. 7 gives "+7".
    /// The text and OK button stay hidden until the whole showing ends.
    /// </summary>
    public IEnumerator DirctCreatureOverReady(PetData petdata, int str)
    {
        this.OpenWindow();
        Singleton<ModelGroup>.Instance.Model_Deck.SetActive(false);
        BackgroundManager.Camera_4.SetActive(true);

        //---펫 모델 초기화---        
        if (UIManager.UI.Obj_Trencend_Model.transform.childCount != 0)
        {
            // Destroy is deferred to the end of the frame, so childCount stays the same during the
            // loop and every child is visited.
            for (int i = 0; i < UIManager.UI.Obj_Trencend_Model.transform.childCount; i++)
            {
                Destroy(UIManager.UI.Obj_Trencend_Model.transform.GetChild(i).gameObject);
            }
        }

        //---결과 텍스트 초기화---
        m_transform.FindChild("Dirct_Text").gameObject.SetActive(false);
        m_strLabel.text = string.Empty;
        m_resultLabel.text = string.Empty;
        m_button.SetActive(false);
        //---펫 생성---
        GameObject CreModel = null;

        if (DunCallSample._VerCDN)
        {
             CreModel = CDNLoadManager.CreateModel(petdata.Cre_Model, Vector3.zero, Quaternion.Euler(Vector3.zero));
        }
        else
        {
             CreModel = Instantiate(Resources.Load("Monster/" + petdata.Cre_Model)) as GameObject;
        }

        ModelGroup.RemoveComponent(CreModel,false);
        
        // Only models carrying a WeaponEffManager get their effect size changed.
        if (CreModel.GetComponent<WeaponEffManager>() != null)
        {
            CreModel.GetComponent<WeaponEffManager>().VillageEffSize();
        }

        LayerManager.ChangeLayers(CreModel, Define.Define.layer_MODEL_2);
        // The model needs clip "01", played during the effect, and clip "11", played after it.
        CreModel.animation.CrossFade("01");
        CreModel.transform.parent = UIManager.UI.Obj_Trencend_Model.transform;
        CreModel.transform.localPosition = Vector3.zero;
        CreModel.transform.localRotation = Quaternion.Euler(Vector3.zero);
        CreModel.transform.localScale = Vector3.one * petdata.Cre_ResultSize;

        //---이펙트---
        if (null == m_effect)
        {
            // The transcend sound plays only when the effect is built, which, with m_effect
            // cached, is the first showing.
            GameObject Eff = null;

            if (DunCallSample._VerCDN)
            {
                 Eff = CDNLoadManager.CreateModel("EV_ING2", Vector3.zero, Quaternion.Euler(Vector3.zero));
            }
            else
            {
                 Eff = Instantiate(Resources.Load("Effects/Robby/EV_ING2")) as GameObject;
            }

            SoundManager.Instance.PlayEffect(SOUND_DEFINE.Pet_Trencend);
            Eff.transform.parent = UIManager.UI.Effect_Position.transform;
            // The effect sits under the shared Effect_Position, not under this window, so
            // CloseWindow leaves it in place.
            Eff.transform.name = "EFF_ING2";
            Eff.transform.localPosition = Vector3.zero;
            Eff.transform.localScale = Vector3.one;
            m_effect = Eff.transform;
        }

        m_effect.gameObject.SetActive(true);
        
        // The effect is visible for Define.TrencendTime seconds and hidden again before the result
        // appears.
        yield return new WaitForSeconds(Define.Define.TrencendTime);
        m_effect.gameObject.SetActive(false);

        CreModel.animation.CrossFade("11");
        GameObject Dir6 = null;

        if (DunCallSample._VerCDN)
        {
             Dir6 = CDNLoadManager.CreateModel("Rank07", Vector3.zero, Quaternion.Euler(Vector3.zero));
        }
        else
        {
             Dir6 = Instantiate(Resources.Load("Effects/Robby/Rank07")) as GameObject;
        }

        LayerManager.ChangeLayers(Dir6, Define.Define.layer_WINDOW);
        // Named Ani_Rank so CloseWindow can find and destroy it.
        Dir6.transform.name = "Ani_Rank";
        Dir6.transform.parent = this.m_transform;
        Dir6.transform.localPosition = new Vector3(0f, -193f, 0f);
        Dir6.transform.localScale = Vector3.one;
        Dir6.SetActive(true);

        //---텍스트---
        m_transform.FindChild("Dirct_Text").gameObject.SetActive(true);
        m_resultLabel.text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.150");
        m_strLabel.text = string.Format("+{0}",str);
        m_button.SetActive(true);
    }
    
    public override void CloseWindow()
    {
        base.CloseWindow();
        Singleton<ModelGroup>.Instance.Model_Deck.SetActive(true);
        BackgroundManager.Camera_4.SetActive(false);
        // ---펫 3d 모델 초기화---
        if (UIManager.UI.Obj_Trencend_Model.transform.childCount != 0)
        {
            for (int i = 0; i < UIManager.UI.Obj_Trencend_Model.transform.childCount; i++)
            {
                Destroy(UIManager.UI.Obj_Trencend_Model.transform.GetChild(i).gameObject);
            }
        }
        // FindChild finds Ani_Rank only once DirctCreatureOverReady has run past its wait.
        Destroy(m_transform.FindChild("Ani_Rank").gameObject);

        // The deck model, camera and destroyed objects are handled on every close. The
        // EventTrencend refresh, quest flag and button hiding happen only when the block panel is
        // inactive.
        if (!BlockPannel.instance.panel.gameObject.activeSelf)
        {
            m_EventTrencend.UpdateUI();
            EventQuest.b_nearQuest = true;
            m_button.SetActive(false);
        }
    }
}
