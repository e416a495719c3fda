/*
 * Shows or hides the hot-time icon and ribbons by checking two hot-time slots in WorldData against
 * Time.realtimeSinceStartup every frame. Init replaces the inspector references with objects found
 * under EventDungeon._EventDungeon, so that instance and its child paths must exist by Start.
 * updateTimer decides per slot whether a hot time is running, and SetDraw forwards to UpdateUI
 * only when the on/off state changes.
 */
using UnityEngine;

public class HotEventTimer : MonoBehaviour
{
    public GameObject MainDungeonHotIcon;       // 메인 던전 핫타임 아이콘
    public GameObject IC_DungeonHotRibon;       // 핫타임 던전 리본
    public GameObject IC_AllianceHotRibon;      // 핫타임 얼라인언스 리본
    /// <summary>
    /// Last state given to SetDraw; compared there so the UI is touched only on transitions.
    /// </summary>
    private bool m_isHotTime = false;

    void Start () {
        Init();
	}

    void Init()
    {
        // A missing child path makes FindChild return null, and .gameObject then throws
        // NullReferenceException.
        MainDungeonHotIcon = EventDungeon._EventDungeon.transform.FindChild("Hot").gameObject;
        IC_DungeonHotRibon = EventDungeon._EventDungeon.UI_DungeonType.transform.FindChild("Type_Normal/HotRound").gameObject;
        IC_AllianceHotRibon = EventDungeon._EventDungeon.UI_DungeonType.transform.FindChild("Type_AllianceWar/HotRound").gameObject;
        m_isHotTime = false;
    }

    void Update()
    {
        updateTimer();
    }

    void updateTimer()
    {
        // Start and end times are compared with Time.realtimeSinceStartup, so they must be stored
        // on that clock in seconds.
        HotTimeData t_data = Singleton<WorldData>.Instance.m_hotTimeData;
        if (t_data.HOTTIME_TYPE1 != (int)Define.eHotTimeType.NONE)
        {
            float currentTime = Time.realtimeSinceStartup;
            // A positive start time means the slot waits for it. CeilToInt(start - now) drops
            // below zero only once now is at least one second past start: 0.5 s past gives 0,
            // while 1.0 s past gives -1.
            if (t_data.NextFirstHotTime > 0f)
            {
                int hotTime = Mathf.CeilToInt(t_data.NextFirstHotTime - Time.realtimeSinceStartup);
                if (hotTime < 0)
                {
                    int endTime = Mathf.CeilToInt(t_data.NextFirstEndTime - Time.realtimeSinceStartup);
                    // Positive while any fraction of a second remains, since CeilToInt rounds 0.2
                    // up to 1.
                    if (endTime > 0)
                    {
                        SetDraw(true, t_data.HOTTIME_TYPE1);
                    }
                    else
                    {
                        // Ends the slot by setting its type to 0 and turning the display off.
                        t_data.HOTTIME_TYPE1 = 0;
                        SetDraw(false);
                    }
                }
            }
            else
            {
                // Without a positive start time only the end time decides.
                int endTime = Mathf.CeilToInt(t_data.NextFirstEndTime - Time.realtimeSinceStartup);
                if (endTime > 0)
                {
                    SetDraw(true, t_data.HOTTIME_TYPE1);
                }
                else
                {
                    t_data.HOTTIME_TYPE1 = 0;
                    SetDraw(false);
                }
            }
        }
        // The second slot follows the same rules. Both slots call the shared SetDraw, so when both
        // run in one frame the last call sets the final state, and a slot that finds the display
        // already on does not re-run UpdateUI with its own type.
        if (t_data.HOTTIME_TYPE2 != (int)Define.eHotTimeType.NONE)
        {
            float currentTime = Time.realtimeSinceStartup;
            if (t_data.NextSecondHotTime > 0f)
            {
                int hotTime = Mathf.CeilToInt(t_data.NextSecondHotTime - Time.realtimeSinceStartup);
                if (hotTime < 0)
                {
                    int endTime = Mathf.CeilToInt(t_data.NextSecondEndTime - Time.realtimeSinceStartup);
                    if (endTime > 0)
                    {
                        SetDraw(true, t_data.HOTTIME_TYPE2);
                    }
                    else
                    {
                        t_data.HOTTIME_TYPE2 = 0;
                        SetDraw(false);
                    }
                }
            }
            else
            {
                int endTime = Mathf.CeilToInt(t_data.NextSecondEndTime - Time.realtimeSinceStartup);
                if (endTime > 0)
                {
                    SetDraw(true, t_data.HOTTIME_TYPE2);
                }
                else
                {
                    t_data.HOTTIME_TYPE2 = 0;
                    SetDraw(false);
                }
            }
        }
    }

    /// <summary>
    /// The main icon follows m_isHotTime. DUNGEON and ALLIANCEWAR each turn on only their own
    /// ribbon and leave the other as it was; any other type turns both ribbons off.
    /// </summary>
    void UpdateUI(int type)
    {
        MainDungeonHotIcon.SetActive(m_isHotTime);
        if (type == (int)Define.eHotTimeType.DUNGEON)
        {
            IC_DungeonHotRibon.SetActive(true);
        }
        else if (type == (int)Define.eHotTimeType.ALLIANCEWAR)
        {
            IC_AllianceHotRibon.SetActive(true);
        }
        else
        {
            IC_DungeonHotRibon.SetActive(false);
            IC_AllianceHotRibon.SetActive(false);
        }
    }

    /// <summary>
    /// Public, so other scripts can force the state; a call carrying the current state is ignored,
    /// along with its type.
    /// </summary>
    public void SetDraw(bool b, int type = 0)
    {
        if (m_isHotTime != b)
        {
            m_isHotTime = b;
            UpdateUI(type);
        }
    }

}
