/*
 * Drives the lobby gold-box button from the shared PlayerData. Each frame, Update works out
 * whether a box can be opened from GoldBoxCount and NextGoldBoxTime, a deadline on the
 * Time.realtimeSinceStartup clock. SetOpen then pushes any change into the sprite, the countdown
 * and the count labels through UpdateUI. Init must run first, because it caches the sprite, button
 * and labels and loads the star effect that Update shows only while the box is open. Clicking an
 * open box latches m_isRequesting and runs SendUseGoldBox, which writes the server's count, next
 * deadline and gold back into PlayerData for the next Update to pick up.
 */
using UnityEngine;
using System.Collections;
using System;
using Define;
using GameUtils;
using SmartLocalization;

public class EventGoldBox : MonoBehaviour
{
    private Transform m_transform;

    private UIButton m_button;

    private GameObject m_effect;
    
    private UISprite m_boxImage;
    
    private UILabel m_countLabel;

    private UILabel m_timeLabel;
        
    private bool m_isOpened = false;

    // 요청 응답 대기중
    private bool m_isRequesting = false;

    /// <summary>
    /// Last countdown minute and second that were drawn. Update compares against them so UpdateUI
    /// runs about once per second instead of every frame, and OnClickGoldBox reuses m_minute in its
    /// wait message.
    /// </summary>
    private int m_minute = 0;
    private int m_second = 0;

    public void Init()
    {
        m_transform = transform;

        m_button = m_transform.GetComponent<UIButton>();
        m_boxImage = m_transform.GetComponent<UISprite>();
        m_countLabel = m_transform.FindChild("GoldBoxCount").GetComponent<UILabel>();
        m_timeLabel = m_transform.FindChild("GoldBoxTime").GetComponent<UILabel>();

        LoadEffect();

        // 오픈 상태는 기본이 닫힘(데이터가 바인딩될때까지)
        m_isOpened = false;

        // 화면 갱신
        UpdateUI();

    }
	
    void Update()
    {
        PlayerData playerData = Singleton<WorldData>.Instance.m_playerData;

        // 상자 갯수가 5개여면 시간 0으로
        if (playerData.GoldBoxCount >= 5)
        {
            playerData.NextGoldBoxTime = 0;

            // 열면서 시간을 초기 설정함(시간값으로 오픈 상태 조절하고 있기 때문에), 갭을 두기 위해서 강제 0으로 설정(한프레임 구간에서 타임 갭이 없을 수 있으니)
            SetOpen(false);
        }
        else if (playerData.NextGoldBoxTime > 0)
        {
            float now = Time.realtimeSinceStartup;

            // 열수있는 타임
            if (now >= playerData.NextGoldBoxTime)
            {
                // 오픈이 아니면 오픈 갱신
                SetOpen(true);
            }
            else
            {
                // 닫힘이 아니면 닫힘 갱신
                SetOpen(false);

                // 초갱신
                int remain = Mathf.CeilToInt(playerData.NextGoldBoxTime - Time.realtimeSinceStartup); // 남은 시간
                // Example: 125.3 s left ceils to 126, giving m = 2 and s = 6.
                int m = remain / 60; // 분
                int s = remain % 60; // 초

                // 분초 다른경우에만 
                if (m != m_minute || s != m_second)
                {
                    m_minute = m;
                    m_second = s;

                    UpdateUI();
                }            
            }
        }
        else
        {
            // 초기상자
            SetOpen(true);
        }

        // 상태에 따른 이펙트 갱신
        if (m_effect != null)
        {
            // 레드던전 없으면 이펙트 보이고, 레드던전 있으면(상호작용버튼 변경으로 인해) 이펙트 없도록(팝업보인다)
            m_effect.SetActive(m_isOpened && !(BackgroundManager.dicBS.Count > 0));
        }
    }

    /// <summary>
    /// Needs the references cached by Init. While closed, the countdown shows only below the 5-box
    /// cap. The count label always reads count/MAX_BOX_COUNT, for example "3/5".
    /// </summary>
    void UpdateUI()
    {
        PlayerData playerData = Singleton<WorldData>.Instance.m_playerData;

        // 상자 열림
        if (m_isOpened)
        {

            NGUITools.SetActive(m_timeLabel.gameObject, false);

            // 상태에 따른 배경
            m_boxImage.spriteName = "IC_GOLDBOX1";
            m_button.normalSprite = "IC_GOLDBOX1";
        }
        else
        {
            // 최대갯수에 도달했다면
            if (playerData.GoldBoxCount >= 5)
            {
                NGUITools.SetActive(m_timeLabel.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(m_timeLabel.gameObject, true);
                int remain = Mathf.CeilToInt(playerData.NextGoldBoxTime - Time.realtimeSinceStartup); // 남은 시간
                m_timeLabel.text = Util.GetTimeStringMMSS(Mathf.CeilToInt(remain));
            }

            // 다음 상자 시간까지 남은 시간이 있는경우 상자 닫기
            m_boxImage.spriteName = "IC_GOLDBOX0";
            m_button.normalSprite = "IC_GOLDBOX0";
        }

        m_countLabel.text = Util.CombineString(playerData.GoldBoxCount.ToString(), "/", MAX_BOX_COUNT.ToString());
    }

    /// <summary>
    /// Uses the CDN copy when DunCallSample._VerCDN is set and the bundled Resources prefab
    /// otherwise. In the CDN case a missing asset leaves m_effect null, which both this method and
    /// Update tolerate.
    /// </summary>
    void LoadEffect()
    {
        if (DunCallSample._VerCDN)
        {
            GameObject loadObj = CDNLoadManager.CreateEffect("GoldBoxStar");
            if (loadObj != null)
            {
                m_effect = Instantiate(loadObj) as GameObject;
            }
        }
        else
        {
            m_effect = Instantiate(Resources.Load("Effects/Robby/GoldBoxStar")) as GameObject;
        }

        if (m_effect != null)
        {
            // The parent is set before scale and position so that both are relative to the box,
            // which puts the effect 37 units above its centre.
            m_effect.transform.parent = m_transform;
            m_effect.transform.localScale = Vector3.one;
            m_effect.transform.localPosition = new Vector3(0, 37f, 0);
        }
    }

    /// <summary>
    /// Update calls this every frame, so the equality check keeps UpdateUI from running unless the
    /// state actually flips.
    /// </summary>
    public void SetOpen(bool b)
    {
        if (m_isOpened != b)
        {
            m_isOpened = b;
            UpdateUI();
        }
    }

    /// <summary>
    /// Clears the request latch whenever the component is disabled, so a request cut off at that
    /// moment cannot leave every later click ignored.
    /// </summary>
    void OnDisable()
    {
        m_isRequesting = false;
    }

    public void OnClickGoldBox()
    {
        // Drops clicks while a reward request is still in flight.
        if (m_isRequesting)
        {
            return;
        }

        if (m_isOpened)
        {
            // 가만있어도 계속 못열도록
            m_isOpened = false;
            m_isRequesting = true;
            StartCoroutine(SendUseGoldBox());
        }
        else
        {
            PlayerData playerData = Singleton<WorldData>.Instance.m_playerData;
            if (playerData.GoldBoxCount >= 5)
            {
                string goldbox4 = LanguageManager.Instance.GetTextValue("code.581"); // 최대개수 모두 획득
                MsgBox.show(goldbox4, "null");
            }
            else
            {
                string goldbox = LanguageManager.Instance.GetTextValue("code.580"); // {Takeovertime}분마다 재화 상자를 수집할 수 있습니다.   ex) 20분마다재화상자를수집할수있습니다.
                // m_minute holds the minutes that Update last computed for the countdown.
                MsgBox.show(string.Format(goldbox, m_minute.ToString()), "null");
            }
        }
    }

    IEnumerator SendUseGoldBox()
    {
        PlayerData playerData = Singleton<WorldData>.Instance.m_playerData;

        // API 처리 사용
        ResponseData r = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.OTHER_GETGOLDBOX, r));
        // Cleared as soon as the call returns, whatever the result, so the player can click again
        // after a failed request.
        m_isRequesting = false;

        var info = r.node;
        int err = r.responseCode;
        
        if (r.isOK)
        {
            if (err == 100)
            {
                bool retCode = info["retCode"].AsInt.Equals(1);
                int goldAmount = info["retMoney"].AsInt;

                playerData.GoldBoxCount = info["retGcnt"].AsInt; // 상자 횟수
                // Example: a retTimer of 600 gives a deadline 3600 - 600 = 3000 seconds after this
                // response. Below the cap, Update reopens the box at that deadline.
                playerData.NextGoldBoxTime = Time.realtimeSinceStartup + (m_remainTime - info["retTimer"].AsFloat); // 다음 상자 시간 설정

                playerData.Gold += goldAmount; // 골드 증가

				string msg = LanguageManager.Instance.GetTextValue("code.310"); // 아이템을 수령했습니다.\n{ITEMNAME] x {AMOUNT}$0 
				string itemName = LanguageManager.Instance.GetTextValue("Item_Name.9013");
				MsgBox.show(JosaTranslator.Instance().Translate(string.Format(msg, itemName, goldAmount.ToString())), "null");

            }
            else
            {
                // Codes other than 100 go to the bug dialog. When isOK is false, nothing is shown
                // here.
                MsgBox.showBugMsg(r.url, r.responseCode);
            }
        }
    }

    #region DEFINE

    const int MAX_BOX_COUNT = 5; // 최대 몇개까지 상자
    const int m_remainTime = 3600; // 60분

    #endregion
}
