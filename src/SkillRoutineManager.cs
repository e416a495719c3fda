/*
 * Runs a player's skill routine and tracks whether one is playing. While a routine runs, the focus
 * camera looks at its target, and monster deaths are handed to that camera instead of being
 * processed at once. When the routine ends, field of view and time scale are restored and both the
 * flag and the look-at are cleared.
 */
using UnityEngine;

//스킬 루틴 메인 클래스
//카메라 제어/속도제어

public class SkillRoutineManager : MonoBehaviour
{
    public float _DUNGEON_SKILL_ZOOM_IN = 13f;
    public float _DUNGEON_SKILL_ZOOM_OUT = 52f;

    public float _TIME_RATE_SKILL_ZOOM_IN_1 = 0.7f;
    public float _TIME_RATE_SKILL_ZOOM_IN_2 = 0.35f;
    public float _TIME_RATE_SKILL_ZOOM_OUT = 2.0f;

    public float DUNGEON_SKILL_ZOOM_IN      { get { return this._DUNGEON_SKILL_ZOOM_IN; } }
    public float DUNGEON_SKILL_ZOOM_OUT     { get { return this._DUNGEON_SKILL_ZOOM_OUT; } }

    public float TIME_RATE_SKILL_ZOOM_IN_1  { get { return this._TIME_RATE_SKILL_ZOOM_IN_1; } }
    public float TIME_RATE_SKILL_ZOOM_IN_2  { get { return this._TIME_RATE_SKILL_ZOOM_IN_2; } }
    public float TIME_RATE_SKILL_ZOOM_OUT   { get { return this._TIME_RATE_SKILL_ZOOM_OUT; } }
    
    bool m_bIsSkillRoutinePlay = false;

    static DF_skillRoutine adm;

    //skillRoutineStart 오직 유저들만 사용.
    public void skillRoutineStart(Player in_player, Define.SKILL_TYPE in_skType)
    {
        if (in_player == null) return;
        if (in_player.playerAssign == null) return;

        // The per-step callback does nothing, so each step only adds its wait; camera and speed
        // are reset once, in sr_End.
        DF_skillRoutine sr_ForEach = delegate(SkillRoutine in_skillR)
        {
            return;
        };

        DF_callback sr_End = delegate()
        {
            DungeonGlobal.D_GLOBAL.mainCam_updateFOV();
            DungeonGlobal.updateTimeScale();
            this.m_bIsSkillRoutinePlay = false;

            if (DungeonGlobal.FocusCamera != null)
            {
                DungeonGlobal.FocusCamera.bIsLoockAtTarget = false;
            }
        };

        if (DungeonGlobal.FocusCamera != null)
        {
            DungeonGlobal.FocusCamera.bIsLoockAtTarget = true;
        }

        // This flag is set before the routine starts so monsterDie defers deaths during it; only
        // sr_End clears it.
        this.m_bIsSkillRoutinePlay = true;
        in_player.skillRForEach(sr_ForEach, sr_End, in_skType);
    }

    public bool isSkillRoutinePlay()
    {
        return this.m_bIsSkillRoutinePlay;
    }

    public void monsterDie(DF_MON_DIE_proc in_dieProc)
    {
        if (in_dieProc == null) return;

        // While a routine plays, the death handler goes to the focus camera instead of running
        // now.
        if (this.m_bIsSkillRoutinePlay)
        {
            if (DungeonGlobal.FocusCamera != null)
            {
                DungeonGlobal.FocusCamera.setMonDieCallBack(in_dieProc);
            }
        }
        else
        {
            in_dieProc();
        }
    }
}
