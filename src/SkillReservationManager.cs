/*
 * Keeps a queue of reserved skill buttons and shows it as up to five icons. New reservations are
 * inserted at the front, so the oldest sits at the end. A coroutine polls every half second and
 * fires that oldest entry, or drops it when its state no longer allows it. ReserveDisplay draws
 * the list in reverse, so icon 0 shows the next skill to fire, and each drawn button is told its
 * icon index.
 */
using UnityEngine;
using System.Collections;
using GameUtils;
using System.Collections.Generic;

public class ReserveDisplay : MonoBehaviour
{
    List<UISprite> m_listIcon = new List<UISprite>();

    void Awake()
    {
        // Icons are looked up by child names in this order; a missing child or sprite is skipped,
        // so later icons shift down and fewer than five may be held.
        List<string> str_listIconInit = new List<string> { "1", "2", "3", "4", "5" };

        foreach(string strIcon in str_listIconInit)
        {
            Transform tsIcon = this.transform.FindChild(strIcon);
            if(tsIcon != null)
            {
                UISprite spIcon = tsIcon.GetComponent<UISprite>();
                if(spIcon != null)
                {
                    this.m_listIcon.Add(spIcon);
                }
            }
        }
    }

    public Vector3 getIconPos(int in_index)
    {
        Vector3 vPos = this.transform.position;
        if(this.m_listIcon == null)
            return vPos;

        int iMinIndex = Mathf.Min(in_index, this.m_listIcon.Count - 1);

        if (this.m_listIcon[iMinIndex] == null)
            return vPos;

        vPos = this.m_listIcon[iMinIndex].transform.position;
        return vPos;
    }

    public void changeIcon(List<SkillBtnPlay> in_listData)
    {
        if (this.m_listIcon == null || in_listData == null)
            return;

        int iCurMaxIndex = this.m_listIcon.Count;
        // The data list is read from its end. With three reserved buttons, icon 0 shows entry 2,
        // icon 1 shows entry 1 and icon 2 shows entry 0; icons 3 and 4 are hidden once the index
        // goes negative.
        int iNextMaxIndex = in_listData.Count - 1;
        
        for (int i = 0; i < iCurMaxIndex; i++, iNextMaxIndex--)
        {
            UISprite spIcon = this.m_listIcon[i];
            if (spIcon == null)
                continue;

            if (iNextMaxIndex < 0)
            {
                spIcon.gameObject.SetActive(false);
                continue;
            }

            SkillBtnPlay btnPlay = in_listData[iNextMaxIndex];
            if (btnPlay == null)
            {
                spIcon.gameObject.SetActive(false);
                continue;
            }

            UIAtlas uiAtlas = btnPlay.getIconAtlas();
            string uiIconName = btnPlay.getIconName();
            if (uiAtlas != null && uiIconName != string.Empty )
            {
                spIcon.atlas = uiAtlas;
                spIcon.spriteName = uiIconName;
                spIcon.gameObject.SetActive(true);
            }
            else
            {
                spIcon.gameObject.SetActive(false);
            }

            // This runs even when the icon was hidden for a missing atlas or name, so the button
            // still learns its queue slot.
            btnPlay.UpdateReserveState(i);
        }
    }
}

public class SkillReservationManager : MonoBehaviour
{
    public ReserveDisplay iconDisplay;

    private const float f_WaitUpdate = 0.5f;
    private List<SkillBtnPlay> m_listSK_BtnPlay = new List<SkillBtnPlay>();

    private void Start()
    {
        StartCoroutine(updateReserveManager());
    }

    private void updateIcon()
    {
        if(this.iconDisplay != null)
        {
            this.iconDisplay.changeIcon(m_listSK_BtnPlay);
        }
    }

    public void addBtnPlay(SkillBtnPlay in_btnPlay)
    {
        if (this.m_listSK_BtnPlay == null || in_btnPlay == null)
            return;

        //이미 예약됨. 예약 취소.
        if(m_listSK_BtnPlay.Contains(in_btnPlay))
        {
            in_btnPlay.endReserve();
            m_listSK_BtnPlay.Remove(in_btnPlay);
            updateIcon();

            return;
        }

        bool bIsReserveOK = in_btnPlay.isReservePossible();

        if (bIsReserveOK)
        {
            GameDebug.Log("combo into");

            // Trims the queue down to four entries, starting from the oldest end, before adding.
            // With five reserved, index 4 is cancelled and the new button makes five again. Null
            // entries are skipped and left in place.
            for (int i = 4, j = this.m_listSK_BtnPlay.Count - 1; j >= i; --j )
            {
                SkillBtnPlay delBtnPlay = this.m_listSK_BtnPlay[j];
                if (delBtnPlay == null)
                    continue;

                delBtnPlay.endReserve();
                m_listSK_BtnPlay.Remove(delBtnPlay);
            }

            Vector3 vIconPos = Vector3.one;
            if(this.iconDisplay != null)
            {
                // The trimmed count is the icon slot the new button will occupy after it is
                // inserted at index 0 and drawn in reverse; with two queued it goes to icon 2.
                vIconPos = this.iconDisplay.getIconPos(this.m_listSK_BtnPlay.Count);
            }

            in_btnPlay.startReserve(vIconPos, this.updateIcon);

            this.m_listSK_BtnPlay.Insert(0, in_btnPlay);
        }
        else
        {
            GameDebug.Log("combo 스킬 사용 실패!!!!!");
        }
    }
    
    IEnumerator updateReserveManager()
    {
        if (this.m_listSK_BtnPlay != null)
        {
            if (this.m_listSK_BtnPlay.Count > 0
                && !CoolTimeManager.is_G_CoolTime(Define.G_COOL_TIME_TYPE.MY_TEAM))
                this.updateBtnPlay();
        }

        yield return new WaitForSeconds( f_WaitUpdate );

        // Each pass starts a fresh coroutine instead of looping, which gives one poll every 0.5
        // seconds; updateBtnPlay is skipped while the team's global cooldown runs.
        StartCoroutine(updateReserveManager());
    }

    public void updateBtnPlay()
    {
        if (this.m_listSK_BtnPlay == null || this.m_listSK_BtnPlay.Count == 0) return;
        
        if (!Global.Dungeon_Start)
            return;

        int iSkBtnMaxCnt = this.m_listSK_BtnPlay.Count - 1;

        // The last entry is the oldest reservation, so skills fire in the order they were
        // reserved.
        SkillBtnPlay firstSkBtn = this.m_listSK_BtnPlay[iSkBtnMaxCnt];
        if (firstSkBtn != null)
        {
            if(!firstSkBtn.isStatePossible())
            {
                GameDebug.Log("combo. 삭제됨!");
                firstSkBtn.endReserve();
                this.m_listSK_BtnPlay.Remove(firstSkBtn);
                updateIcon();
                return;
            }

            // A skill whose state is still valid but cannot be used yet stays queued and is
            // retried on the next poll.
            if (firstSkBtn.isUsePossible())
            {
                GameDebug.Log("combo. 실행됨!!");
                firstSkBtn.endReserve();
                firstSkBtn.startSkillAct();
                this.m_listSK_BtnPlay.Remove(firstSkBtn);
                updateIcon();
            }
        }
    }

    //예약 리스트가 존재하는가
    public bool isReservedItem()
    {
        if (this.m_listSK_BtnPlay == null || this.m_listSK_BtnPlay.Count == 0)
            return false;
        return true;
    }

    //예약 리스트중 사망 캐릭터의 스킬이 있다면 리스트에서 제외해줌.
    public void crtDeadCall()
    {
        if (this.m_listSK_BtnPlay == null || this.m_listSK_BtnPlay.Count == 0)
            return;
        
        int i = this.m_listSK_BtnPlay.Count;
        // Walking backwards keeps the indices of entries not yet visited valid while dead
        // characters' entries are removed.
        for (i = i - 1; i >= 0; i--)
        {
            SkillBtnPlay skBtn = this.m_listSK_BtnPlay[i];
            if (skBtn != null)
            {
                 CreatureBase crt = skBtn.getCRT();
                if (crt != null && crt.DEAD)
                {
                    skBtn.endReserve();
                    this.m_listSK_BtnPlay.Remove(skBtn);
                }
            }
        }
        updateIcon();
    }
}
