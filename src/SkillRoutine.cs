/*
 * Holds a character's list of timed skill-routine steps and plays them as a coroutine. Each
 * non-null step is passed to a callback, and the coroutine then waits that step's f_WaitTime
 * before moving to the next. After the last step the end callback runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//스킬 루틴 캐릭터 데이터
public class PlayerSR
{
    List<SkillRoutine> list_SkillRoutine;

    public PlayerSR(int in_job, Define.SKILL_TYPE in_skType, List<SkillRoutine> in_listData)
    {
        // 맵의 skill 데이터를 자신으로 초기화.
        list_SkillRoutine = in_listData;
    }

    public IEnumerator skillRForEach(DF_skillRoutine in_forLoopFunc, DF_callback in_endFunc)
    {
        // Leaving here also skips in_endFunc, so the end callback never runs for a missing list or
        // step callback.
        if (this.list_SkillRoutine == null || in_forLoopFunc == null)
            yield break;
        
        foreach (SkillRoutine iter in this.list_SkillRoutine)
        {
            if (iter != null)
            {
                in_forLoopFunc(iter);
                // For example, steps waiting 0.5 and 1.0 seconds call the end callback about 1.5
                // seconds after the first step.
                yield return new WaitForSeconds(iter.f_WaitTime);
            }
        }

        if (in_endFunc != null)
        {
            in_endFunc();
        }
    }
}

//스킬 루틴 Fov값 변화에 대한 단위 데이터 : 마스터 데이터에서 타이머 간격에 따른 수치 처리르이 값의 처리 단위
[Serializable]
public class SkillRoutine
{
    public enum SR_SPEED_TYPE {NONE, SLOW_1, SLOW_2, FAST, DEFAULT }
    public enum SR_FOV_TYPE {NONE, ZOOM_IN, ZOOM_OUT, ZOOM_DEFAULT }    

    public float f_WaitTime;
    public SR_SPEED_TYPE speedType;
    public SR_FOV_TYPE fovType;

    public SkillRoutine(float in_WaitTime
                        , SR_SPEED_TYPE in_speedType = SR_SPEED_TYPE.NONE
                        , SR_FOV_TYPE in_fovType = SR_FOV_TYPE.NONE)
    {
        this.f_WaitTime = in_WaitTime;
        this.speedType = in_speedType;
        this.fovType = in_fovType;
    }    
}
