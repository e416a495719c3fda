/*
 * Plays the staged animation for strengthening or evolving a pet, then hands off to the result
 * window. ShowDirection places models of the mother pet and the material pet under two anchor
 * transforms and starts an in-progress effect and sound. For strengthen it then waits 2.5 s; for
 * evolution it slides the two anchors toward each other. After that, ShowResult swaps both models
 * for the result pet's model. ShowResult then starts the result window's ShowResultUI, which calls
 * back ShowResultEffect to replace the in-progress effect. The anchors found in Init and the
 * models and effect held in fields are shared by these coroutines, so Init must run first.
 * ClearModels empties every anchor at each new showing and on close.
 */
using UnityEngine;
using System.Collections;
using Define;
public class CreatureDirectionWindow : WindowBase 
{
    /// <summary>
    /// Mother pet, material pet and the table index of the result pet for the current showing. All
    /// are set at the start of ShowDirection and read later by ShowResult.
    /// </summary>
    private PetItem m_pet1 = null;
    private PetItem m_pet2 = null;
    private int m_petIdxResult = 0;

    /// <summary>
    /// Kind of attempt and its outcome, kept in fields because ShowResult runs later from a
    /// coroutine and uses them to pick sounds and the result pet.
    /// </summary>
    private Define.TryType m_tryType = Define.TryType.CreStrengthen;
    private Define.TrySuccess m_tryResult = Define.TrySuccess.SUCCESS;

    //--연출용 오브젝트--
    private GameObject m_petModel1 = null;
    private GameObject m_petModel2 = null;
    private GameObject m_effect = null;
    //--위치용 오브젝트--
    private Transform m_material1Pos = null;
    /// <summary>
    /// Anchors under which the models and effect are parented. ShowResult and UpdateEvolution move
    /// the two material anchors, and ClearModels empties all four.
    /// </summary>
    private Transform m_material2Pos = null;
    private Transform m_resultPos = null;
    private Transform m_effectPos = null;

    /// <summary>
    /// Looks up the three model anchors among this window's children and the effect anchor by an
    /// absolute scene path. Every other method reads these fields, so this must run before
    /// ShowDirection.
    /// </summary>
    public override void Init(string layerName = "Window", string titleName = "", bool showBackground = false, bool showModel = false, bool beforeUI = true)
    {
        base.Init(layerName, titleName, showBackground, showModel, beforeUI);

        //--- 연출 위치(중간 결과물) 초기화 ---//
        m_material1Pos = m_transform.FindChild("MaterialModel_1");
        m_material2Pos = m_transform.FindChild("MaterialModel_2");
        m_resultPos = m_transform.FindChild("ResultModel");
        // The effect anchor is found by a full scene path, so it sits under another camera rather
        // than under this window.
        m_effectPos = GameObject.Find("UI Root (2D)/Camera_3/Effect_Position").transform;
    }

    /// <summary>
    /// Coroutine that sets up one showing. ResultIndex picks the model shown at the end in both
    /// modes, and flag only affects sounds and the result window. For strengthen, a caller waiting
    /// on this resumes once ShowResult finishes its 2.5 s wait and setup. For evolution it resumes
    /// after the first UpdateEvolution step, because later steps are started rather than yielded.
    /// </summary>
    public IEnumerator ShowDirection(Define.TryType type, PetItem motherPet, PetItem materialPet, int ResultIndex, Define.TrySuccess flag)
    {
        // Opening and then clearing removes models and effects left from an earlier showing before
        // new ones are parented to the same anchors.
        this.OpenWindow();

        // 초기화 해주기
        ClearModels();

        // Stored in fields because ShowResult reads them only after one or more waits.
        m_pet1 = motherPet;
        m_pet2 = materialPet;
        m_petIdxResult = ResultIndex;
        m_tryType = type;
        m_tryResult = flag;

        // 연출 모델(강화, 진화 미리 결과, 진화 전 펫)
        if (DunCallSample._VerCDN)
        {
             // With the CDN flag the model is built by CDNLoadManager from the model name.
             // Otherwise the prefab is loaded from Resources under Monster/ and instantiated.
             // Every model and effect in this window makes the same choice.
             m_petModel1 = CDNLoadManager.CreateModel(m_pet1.petData.Cre_Model, Vector3.zero, Quaternion.Euler(Vector3.zero));
        }
        else
        {
             m_petModel1 = Instantiate(Resources.Load("Monster/" + m_pet1.petData.Cre_Model)) as GameObject;
        }

        ModelGroup.RemoveComponent(m_petModel1, false);
        UIManager.EFFENABLE(m_petModel1);
        // Parenting and then zeroing the local position and rotation lets the anchor alone place
        // the model. Its uniform scale comes from the pet data, e.g. a Cre_ResultSize of 1.5 gives
        // a local scale of (1.5, 1.5, 1.5).
        m_petModel1.transform.parent = m_material1Pos.transform;
        m_petModel1.transform.localPosition = Vector3.zero;
        m_petModel1.transform.localRotation = Quaternion.Euler(Vector3.zero);
        m_petModel1.transform.localScale = Vector3.one * m_pet1.petData.Cre_ResultSize;
        LayerManager.ChangeLayers(m_petModel1, Define.Define.layer_MODEL_2);

        if (DunCallSample._VerCDN)
        {
             m_petModel2 = CDNLoadManager.CreateModel(m_pet2.petData.Cre_Model, Vector3.zero, Quaternion.Euler(Vector3.zero));
        }
        else
        {
             m_petModel2 = Instantiate(Resources.Load("Monster/" + m_pet2.petData.Cre_Model)) as GameObject;
        }

        ModelGroup.RemoveComponent(m_petModel2, false);
        UIManager.EFFENABLE(m_petModel2);
        m_petModel2.transform.parent = m_material2Pos.transform;
        m_petModel2.transform.localPosition = Vector3.zero;
        m_petModel2.transform.localRotation = Quaternion.Euler(Vector3.zero);
        m_petModel2.transform.localScale = Vector3.one * m_pet2.petData.Cre_ResultSize;
        LayerManager.ChangeLayers(m_petModel2, Define.Define.layer_MODEL_2);

        // 연출 이펙트
        if (TryType.CreStrengthen == type)
        {
            // Strengthen and evolution each get their own in-progress effect and sound. m_effect
            // is kept so ShowResultEffect can later destroy and replace it.
            if (DunCallSample._VerCDN)
            {
                 m_effect = CDNLoadManager.CreateModel("Streng_ING", Vector3.zero, Quaternion.Euler(Vector3.zero));
            }
            else
            {
                 m_effect = Instantiate(Resources.Load("Effects/Robby/Streng_ING")) as GameObject;
            }

            SoundManager.Instance.PlayEffect(SOUND_DEFINE.Pet_upgrade_ing);
        }
        else if (TryType.CreEvolution == type)
        {
            if (DunCallSample._VerCDN)
            {
                 m_effect = CDNLoadManager.CreateModel("EV_ING", Vector3.zero, Quaternion.Euler(Vector3.zero));
            }
            else
            {
                 m_effect = Instantiate(Resources.Load("Effects/Robby/EV_ING")) as GameObject;
            }

            SoundManager.Instance.PlayEffect(SOUND_DEFINE.Pet_evolution_ing);
        }

        // Parenting under the effect anchor also lets ClearModels remove the effect on the next
        // showing or on close.
        m_effect.transform.parent = m_effectPos.transform;
        m_effect.transform.localPosition = Vector3.zero;
        m_effect.transform.localScale = Vector3.one;

        // Evolution slides the material anchors together before the result appears; strengthen
        // only waits 2.5 s.
        if (TryType.CreEvolution == type)
        {
            yield return StartCoroutine(UpdateEvolution(0.1f));
        }
        else
        {
            yield return StartCoroutine(ShowResult(2.5f));
        }
    }

    /// <summary>
    /// Waits, then replaces both material models with the result pet's model, looked up by table
    /// index. For strengthen, the pet passed to the result window is the mother pet itself with a
    /// delay value of 0. For evolution, a new PetItem is built from the result index with a delay
    /// value of 0.3.
    /// </summary>
    IEnumerator ShowResult(float delay)
    {
        yield return new WaitForSeconds(delay);
        
        // Both material models are destroyed here, so only the result model and the effect remain
        // for ClearModels to remove later.
        Destroy(m_petModel1.gameObject);
        Destroy(m_petModel2.gameObject);

        // The material anchors are put back at x = -40 and x = 40, which is where a following
        // evolution's UpdateEvolution starts from.
        m_material1Pos.transform.localPosition = new Vector3(-40f, -28f, 400f);
        m_material2Pos.transform.localPosition = new Vector3(40f, -28f, 400f);
        m_resultPos.gameObject.SetActive(true);
        PetData resultData = XMLSingleton.Instance.FindPetList((short)m_petIdxResult);

        GameObject resultModel;

        if (DunCallSample._VerCDN)
        {
             resultModel = CDNLoadManager.CreateModel(resultData.Cre_Model, Vector3.zero, Quaternion.Euler(0, -30, 0));
        }
        else
        {
             resultModel = Instantiate(Resources.Load("Monster/" + resultData.Cre_Model)) as GameObject;
        }

        ModelGroup.RemoveComponent(resultModel, false);
        UIManager.EFFENABLE(resultModel);
        resultModel.transform.parent = m_resultPos.transform;
        resultModel.transform.localPosition = Vector3.zero;
        // The result model is turned 30 degrees about the vertical axis, while the material models
        // face straight ahead.
        resultModel.transform.localRotation = Quaternion.Euler(0, -30, 0);
        resultModel.transform.localScale = Vector3.one * resultData.Cre_ResultSize;
        LayerManager.ChangeLayers(resultModel, Define.Define.layer_MODEL_2);

        float showUIDelay = 0;
        PetItem resultPet = null;
        // 강화에 대한 연출
        if (TryType.CreStrengthen == m_tryType)
        {
            // Only strengthen picks its sound by outcome; evolution always plays the success sound
            // here.
            if (Define.TrySuccess.SUCCESS == m_tryResult)
            {
                SoundManager.Instance.PlayEffect(SOUND_DEFINE.Pet_upgrade_success);
            }
            else
            {
                SoundManager.Instance.PlayEffect(SOUND_DEFINE.Pet_upgrade_fail);
            }
            showUIDelay = 0;
            resultPet = m_pet1;
        }
        // 진화에 대한 연출
        else if (TryType.CreEvolution == m_tryType)
        {
            SoundManager.Instance.PlayEffect(SOUND_DEFINE.Pet_evolution_success);
            showUIDelay = 0.3f;
            // Evolution shows a fresh PetItem for the evolved pet's table index rather than the
            // mother pet.
            resultPet = new PetItem(0, m_petIdxResult);
        }

        // Not yielded, so ShowResult ends as soon as the result window's coroutine starts. That
        // coroutine calls back into ShowResultEffect on this window.
        StartCoroutine(UIManager.UI.UI_CreResultWindow.ShowResultUI(resultPet, resultModel, m_tryResult, m_tryType, showUIDelay));
    }

    /// <summary>
    /// Moves the material anchors one unit toward each other per step, rescheduling itself every
    /// 0.03 s until they meet, then shows the result after 0.1 s. Starting from the -40 and 40
    /// positions that ShowResult leaves, x reaches 0 after 40 moves. That adds up to 0.1 + 39 ×
    /// 0.03 ≈ 1.27 s of waits before ShowResult's own 0.1 s.
    /// </summary>
    IEnumerator UpdateEvolution(float delay)
    {
        yield return new WaitForSeconds(delay);
        
        m_material1Pos.transform.localPosition +=  new Vector3(1, 0, 0);
        m_material2Pos.transform.localPosition +=  new Vector3(-1, 0, 0);

        // Both conditions must hold. If the anchors start at different distances from zero, the
        // one that arrives first keeps moving past zero until the other arrives.
        if (m_material1Pos.transform.localPosition.x >= 0 && m_material2Pos.transform.localPosition.x  <= 0)
        {
            StartCoroutine(ShowResult(0.1f));
        }
        else
        {
            StartCoroutine(UpdateEvolution(0.03f));
        }
    }

    /// <summary>
    /// Called from the result window. Destroys the in-progress effect and builds EV_SUC or EV_FAIL
    /// under the same anchor; strengthen and evolution both use these effects.
    /// </summary>
    public void ShowResultEffect(Define.TrySuccess flag)
    {
        if (null != m_effect)
        {
            Destroy(m_effect);
        }

        // Any value other than SUCCESS, not only FAILED, gets the failure effect.
        if (flag.Equals(Define.TrySuccess.SUCCESS))
        {
            if (DunCallSample._VerCDN)
            {
                 m_effect = CDNLoadManager.CreateModel("EV_SUC", Vector3.zero, Quaternion.Euler(Vector3.zero));
            }
            else
            {
                 m_effect = Instantiate(Resources.Load("Effects/Robby/EV_SUC")) as GameObject;
            }
        }
        else
        {
            if (DunCallSample._VerCDN)
            {
                 m_effect = CDNLoadManager.CreateModel("EV_FAIL", Vector3.zero, Quaternion.Euler(Vector3.zero));
            }
            else
            {
                 m_effect = Instantiate(Resources.Load("Effects/Robby/EV_FAIL")) as GameObject;
            }
        }

        m_effect.transform.parent = m_effectPos.transform;
        m_effect.transform.localPosition = Vector3.zero;
        m_effect.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Destroys every child of the four anchors. Unity's Destroy takes effect at the end of the
    /// frame, so childCount stays fixed during each loop and indexing by i visits every child.
    /// </summary>
    void ClearModels()
    {
        for (int i = 0; i < m_material1Pos.childCount; i++)
        {
            Destroy(m_material1Pos.GetChild(i).gameObject);
        }
        for (int i = 0; i < m_material2Pos.childCount; i++)
        {
            Destroy(m_material2Pos.GetChild(i).gameObject);
        }
        for (int i = 0; i < m_resultPos.childCount; i++)
        {
            Destroy(m_resultPos.GetChild(i).gameObject);
        }
        for (int i = 0; i < m_effectPos.childCount; i++)
        {
            Destroy(m_effectPos.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Clearing on close removes the result model and effect, which ShowResult leaves in place.
    /// </summary>
    public override void CloseWindow()
    {
        base.CloseWindow();
        ClearModels();
    }
}
