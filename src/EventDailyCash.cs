/*
 * Drives a daily box for a cash package held in PlayerData and polls those fields every frame.
 * While the package is active and not claimable, Update counts down to NextDailycashOpenTime on
 * Time.realtimeSinceStartup. When that time arrives it uses up one day and marks the box
 * claimable. A click on a claimable box starts the server claim, and the reply either ends the
 * package or sets the next open time. Init must run before Update.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;

public class EventDailyCash : MonoBehaviour
{
    private Transform m_transfom;

    UIButton m_button;
    UISprite m_boxImage;
    UILabel m_countLabel;
    UILabel m_remainDayLabel;

    /// <summary>
    /// The last countdown shown. Update redraws only when one of these changes, so the labels
    /// refresh about once a second.
    /// </summary>
    int m_hour;
    int m_minute;
    int m_second;

    PlayerData playerData;

    /// <summary>
    /// True while a claim request is running. Update skips all its work meanwhile.
    /// </summary>
    bool m_claimPending;

    public void Init()
    {
        m_transfom = transform;
        m_button = m_transfom.GetComponent<UIButton>();
        m_boxImage = m_transfom.GetComponent<UISprite>();
        m_countLabel = m_transfom.FindChild("DailyCashLabel").GetComponent<UILabel>();
        m_remainDayLabel = m_transfom.FindChild("remainDay").GetComponent<UILabel>();

        playerData = Singleton<WorldData>.Instance.m_playerData;

        UpdateUI();
    }

    void Update()
    {
        // Runs only for an active package that is not already claimable. Once SetOpen(true) sets
        // the flag, this block stops, so the day count drops once per opening, not once per frame.
        if (playerData.DailycashPackageIndex != 0 && !playerData.DailycashPackageAccept && !m_claimPending)
        {
            if (playerData.DailycashRemainCount <= 0)
            {
                playerData.NextDailycashOpenTime = 0;
                playerData.DailycashPackageIndex = 0;
                SetOpen(false);
            }
            else if (playerData.NextDailycashOpenTime > 0)
            {
                float nowTime = Time.realtimeSinceStartup;
                if (nowTime >= playerData.NextDailycashOpenTime)
                {
                    playerData.RemoveDailycashPackageDays -= 1;
                    SetOpen(true);
                }
                else
                {
                    SetOpen(false);
                    // 3725 seconds left gives hour 1, minute 2, second 5.
                    int remainSecond = Mathf.CeilToInt(playerData.NextDailycashOpenTime - Time.realtimeSinceStartup);

                    int hour = remainSecond / 3600;
                    int minute = (remainSecond % 3600) / 60;
                    int second = (remainSecond % 3600) % 60;

                    if (hour != m_hour || minute != m_minute || second != m_second)
                    {
                        m_hour = hour;
                        m_minute = minute;
                        m_second = second;

                        UpdateUI();
                    }
                }
            }
            else
                FirstUI();
        }
    }
    void OnDisable()
    {
        // A claim coroutine stops with the object, so the box is allowed to open again.
        m_claimPending = false;
    }
    /// <summary>
    /// Used when no open time is set yet. It shows the open sprite and how many of 24 boxes were
    /// taken; RemainCount 20 gives "4 / 24".
    /// </summary>
    void FirstUI()
    {
        NGUITools.SetActive(m_countLabel.gameObject, true);        
        m_countLabel.text = (24 - playerData.DailycashRemainCount) + " / 24";
        m_boxImage.spriteName = "IC_DAYBOXOPEN";
        m_button.normalSprite = "IC_DAYBOXOPEN";
    }
    /// <summary>
    /// Hides the box when no package is active or no days are left. A claimable box shows the taken
    /// count. A closed box shows HH:MM:SS, recomputed here and not read from the cached fields.
    /// </summary>
    void UpdateUI()
    {
        if (playerData.DailycashPackageIndex == 0 || playerData.RemoveDailycashPackageDays <= 0)
        {
            NGUITools.SetActive(m_transfom.gameObject, false);
            return;
        }

        if (playerData.DailycashPackageAccept)
        {
            NGUITools.SetActive(m_countLabel.gameObject, true);
            m_countLabel.text = (24 - playerData.DailycashRemainCount) + " / 24";
            m_boxImage.spriteName = "IC_DAYBOXOPEN";
            m_button.normalSprite = "IC_DAYBOXOPEN";
        }
        else
        {
            if (playerData.DailycashRemainCount <= 0)
            {
                NGUITools.SetActive(m_transfom.gameObject, false);
                NGUITools.SetActive(m_countLabel.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(m_countLabel.gameObject, true);

                int remainSecond = Mathf.CeilToInt(playerData.NextDailycashOpenTime - Time.realtimeSinceStartup);
                m_countLabel.text = Util.GetTimeStringHHMMSS(Mathf.CeilToInt(remainSecond));
            }
            m_boxImage.spriteName = "IC_DAYBOXCLOSE";
            m_button.normalSprite = "IC_DAYBOXCLOSE";
        }

        m_remainDayLabel.text = playerData.RemoveDailycashPackageDays + "일";
    }
    /// <summary>
    /// Redraws only when the flag really changes.
    /// </summary>
    void SetOpen(bool b)
    {
        if (playerData.DailycashPackageAccept != b)
        {
            playerData.DailycashPackageAccept = b;
            UpdateUI();
        }
    }

    /// <summary>
    /// The flag is cleared before the request, so a second click while waiting gets the not-ready
    /// message.
    /// </summary>
    public void OnClickDailyCashBox()
    {
        if (playerData.DailycashPackageAccept)
        {
            playerData.DailycashPackageAccept = false;
            m_claimPending = true;
            StartCoroutine(SendUseDailyCashBox());
        }
        else
        {
            string message = SmartLocalization.LanguageManager.Instance.GetTextValue("code.639");
            MsgBox.show(message, "null");
        }
    }
    IEnumerator SendUseDailyCashBox()
    {
        ResponseData r = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.OTHER_GETDAILYCASH2, r, null, false));
        // Cleared once the reply arrives, whatever its result, so Update resumes.
        m_claimPending = false;
        JSONNode info = r.node;
        int err = r.responseCode;

        if (r.isOK)
        {
            if (err == 100)
            {
                // CompleteFlag 1 ends the package and hides the box. Otherwise the next opening is
                // remainSec seconds from now, on the clock Update uses.
                bool CompleteFlag = info["CompleteFlag"].AsInt.Equals(1);
                if (CompleteFlag)
                {
                    playerData.DailycashPackageIndex = 0;
                    NGUITools.SetActive(m_transfom.gameObject, false);
                }
                else
                {
                    playerData.NextDailycashOpenTime = Time.realtimeSinceStartup + info["remainSec"].AsFloat;
                }

                ItemData rewardItem1 = Singleton<XMLSingleton>.Instance.FindItemList(info["Item1_Index"].AsInt);
                ItemData rewardItem2 = Singleton<XMLSingleton>.Instance.FindItemList(info["Item2_Index"].AsInt);
                string msg = string.Format("{0} x{1}, {2} x{3}을 획득하였습니다. 우편함에서 확인하세요.",
                    rewardItem1.name, info["Item1_Amount"].AsInt, rewardItem2.name, info["Item2_Amount"].AsInt);
                MsgBox.show(msg, "null");
            }
            else
            {
                // Any code other than 100 goes to the error box. When isOK is false, nothing is
                // shown.
                MsgBox.showBugMsg(r.url, r.responseCode);
            }
        }
    }
}
