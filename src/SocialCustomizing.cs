/*
 * Builds a hidden copy of the social friend's character and later summons it with a fade. Awake
 * loads the magic-zone effect, builds the character and registers a rebuild on dungeon init.
 * startSocialSkill places and shows the character, attaches the effect and switches it to the fade
 * shader. FixedUpdate then fades it in and plays the skill animation. When that animation
 * finishes, it fades the character out and destroys it.
 */
using UnityEngine;
using GameUtils;

public class SocialCustomizing : EffectMaker
{
    public static SocialCustomizing S_custom;

    GameObject Character;
    CreatureBase m_charCRT;
    GameObject MagicZone;

    private delegate void DelegateFunc_str(string in_str);

    Shader Shader0;

    StopwatchTimer FadeInTimer;
    StopwatchTimer FadeOutTimer;

    float FadeInDuration = 1.5f;
    float FadeOutDuration = 1.5f;


    string str_SocialSkill_AniName = "SK3";

    void Awake()
    {
        S_custom = gameObject.GetComponent<SocialCustomizing>();
        
        // The effect prefab comes from the CDN loader or from Resources, depending on the same
        // build flag that makeCharacter checks.
        if (DunCallSample._VerCDN)
            MagicZone = CDNLoadManager.CreateEffect("Ready_SC");
        else
            MagicZone = Resources.Load("Effects/SC/Ready_SC") as GameObject;

        makeCharacter();
        // Registering makeCharacter lets each dungeon initialisation rebuild the friend character
        // from the current friend data.
        DungeonGlobal.D_GLOBAL.addFuncInit(makeCharacter);
    }

    void makeCharacter()
    {
        // With no friend name set, nothing is built and Character keeps whatever it held before.
        if (string.IsNullOrEmpty(SocialFriendData.SocialName))
            return;

        string charRes = Singleton<XMLSingleton>.Instance.FindJobData(SocialFriendData.SocialJobVoc, 0).Model;

        Vector3 v_pos = Vector3.zero;
        Quaternion q_rot = Quaternion.identity;

        if (DunCallSample._VerCDN)
        {
            Character = CDNLoadManager.CreateModel(charRes, v_pos, q_rot);
            if (Character == null)
            {
                GameDebug.Log("SocialCustomizing.makeCharacter res is null");
                return;
            }
        }
        else
        {
            GameObject originObj = Resources.Load("Character/" + charRes) as GameObject;

            if (originObj == null)
            {
                GameDebug.Log("SocialCustomizing.makeCharacter res is null");
                return;
            }

            Character = Instantiate(originObj, v_pos, q_rot) as GameObject;
        }

        // This runs before the new character is parented, so it removes only earlier children.
        // Unity's Destroy is deferred to the end of the frame, so childCount and GetChild stay
        // stable while the loop runs.
        if (transform.childCount != 0)
        {
            for (int i = 0, i_max = transform.childCount; i < i_max; ++i)
                Destroy(transform.GetChild(i).gameObject);
        }        

        m_charCRT = Character.GetComponent<CreatureBase>();
        if (m_charCRT != null)
        {
            m_charCRT.startTransparentZero();
        }

        //캐릭터 데이터 수정.
        destroyNotUse(Character);

        Character.tag = "Friend";

        AnimationEvent charAeve = Character.AddComponent<AnimationEvent>();
        Character.animation.Play("BA");

        Character.transform.parent = transform;
        
        PlayerAssign pa = Character.GetComponent<PlayerAssign>();
        // 캐릭터 이벤트 부여 - Routine Init
        pa.init_SocialDamageRoutine(charAeve.DMG_Routine);

        // The character stays inactive until startSocialSkill places it at the summon position.
        Character.SetActive(false);
    }

    public void startSocialSkill()
    {
        if (Character == null)
            return;

        Quaternion xRot = DungeonGlobal.P_CTR.getRot_to_Way();
        Vector3 startPos = DungeonGlobal.P_CTR.getSummonPosVec();
        Character.transform.position = startPos;
        Character.transform.rotation = xRot;
        Character.SetActive(true);
        
        if (MagicZone != null)
        {
            GameObject eff = null;
            makeEffect(ref eff, MagicZone, startPos, xRot);
            if (Character != null && eff != null)
            {
                // Parenting the effect to the character means destroying the character at the end
                // of the fade-out also removes the effect.
                eff.transform.parent = Character.transform;
            }
        }

        FadeSystem();
    }

    void destroyNotUse(GameObject in_obj)
    {
        DelegateFunc_str F_delObj = delegate(string in_str)
        {
            if (in_obj.transform.FindChild(in_str))
                Destroy(in_obj.transform.FindChild(in_str).gameObject);
        };

        F_delObj(Define.Define.str_Range);
        F_delObj(Define.Define.str_Invisible);
        F_delObj(Define.Define.str_EFF_CHOICE);
        F_delObj(Define.Define.str_EFF_RUN_SMOKE);
        F_delObj(Define.Define.str_BAR);
    }

    void FadeSystem()
    {
        if (m_charCRT == null)
            return;

        SkinnedMeshRenderer[] skinnedMeshRenderer = m_charCRT.get_skinMeshRen();

        if (skinnedMeshRenderer != null)
        {
            Shader0 = skinnedMeshRenderer[0].material.shader;
        }
        
        // The fade shader is applied before the fade-in timer starts, so set_fadeRender in
        // FixedUpdate acts on that shader.
        m_charCRT.setShader(DungeonGlobal.D_GLOBAL.FadeShader);

        FadeInTimer = new StopwatchTimer();
        FadeInTimer.Begin(FadeInDuration);

        // The fade-out timer is created but not started; FadeOutBegin starts it once the skill
        // animation ends.
        FadeOutTimer = new StopwatchTimer();
    }

    public void FadeOutBegin()
    {
        if (FadeOutTimer != null)
        {
            FadeOutTimer.Begin(FadeOutDuration);
        }
    }

#region FADE_PROC
	void FixedUpdate()
	{
        if (FadeInTimer != null && FadeInTimer.IsStarted())
        {
            // On fade-in timeout the skill animation plays, and Util.aniCallBack is given
            // FadeOutBegin and that animation.
            if (FadeInTimer.IsTimedOut())
            {
                FadeInTimer.Stop();
                Character.transform.animation.Play(str_SocialSkill_AniName);
                StartCoroutine(Util.aniCallBack(FadeOutBegin, Character.transform.animation, str_SocialSkill_AniName));
            }
            else
            {
                float fAlpha = FadeInTimer.GetTimeProgressRate();
                if (m_charCRT != null)
                {
                    m_charCRT.set_fadeRender(fAlpha);
                }
            }
        }
        if (FadeOutTimer != null && FadeOutTimer.IsStarted())
        {
            if (FadeOutTimer.IsTimedOut())
            {
                FadeOutTimer.Stop();
                Destroy(Character.gameObject);
            }
            else
            {
                // Fade-out reads the time-left rate instead of the progress rate, so its alpha
                // runs the opposite way to the fade-in.
                float fAlpha = FadeOutTimer.GetTimeLeftRate();
                if (m_charCRT != null)
                {
                    m_charCRT.set_fadeRender(fAlpha);                    
                }
            }
        }
    }
#endregion

}
