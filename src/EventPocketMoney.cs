/*
 * Drives a pocket money button whose sprite shows either an open or a closed image, and claims the
 * reward from the server when tapped while open. Update polls the player data every frame. The
 * button is open when PocketMoneyAccept is set, when NextPocketMoneyTime is not above zero, or
 * when real time has reached that value. Init must run before the first Update, because SetOpen's
 * sprite changes use the components cached there. m_isRequesting blocks repeat taps until the
 * server answer is handled or the object is disabled.
 */
using UnityEngine;
using System.Collections;

using SmartLocalization;

public class EventPocketMoney : MonoBehaviour
{
    /// <summary>
    /// When set, a tap sends the claim request straight away, skipping both the open check and the
    /// in-flight check.
    /// </summary>
    public bool TestMode;

    private Transform m_transform;
    private UIButton m_button;
    private GameObject m_effect;
    private UISprite m_pocketImage;
    private bool m_isOpened;
    /// <summary>
    /// Deactivating the object stops its coroutines, so OnDisable clears this flag too; otherwise
    /// taps would stay blocked after such an interruption.
    /// </summary>
    private bool m_isRequesting;

    public void Init()
    {
        m_transform = transform;
        m_button = m_transform.GetComponent<UIButton>();
        m_pocketImage = m_transform.GetComponent<UISprite>();

        LoadEffect();

        m_isOpened = false;
        UpdateUI();
    }

    void Update()
    {
        PlayerData player = Singleton<WorldData>.Instance.m_playerData;

        if(player.PocketMoneyAccept)
        {
            SetOpen(true);
        }
        else if(player.NextPocketMoneyTime > 0f)
        {
            // NextPocketMoneyTime is compared on the realtimeSinceStartup clock. For example, with
            // a value of 120 the button stays closed at 119.5 seconds and opens at 120.
            float time = Time.realtimeSinceStartup;
            if(time >= player.NextPocketMoneyTime)
            {
                SetOpen(true);
            }
            else
            {
                SetOpen(false);
            }
        }
        else
        {
            SetOpen(true);
        }

        if(m_effect != null)
        {
            // The star effect shows only while the pocket is open and no background window is
            // registered in dicBS.
            m_effect.SetActive(m_isOpened && BackgroundManager.dicBS.Count <= 0);
        }
    }

    void UpdateUI()
    {
        if (m_isOpened)
        {
            m_pocketImage.spriteName = "IC_HAPPYPOCKET_2";
            m_button.normalSprite = "IC_HAPPYPOCKET_2";
        }
        else
        {
            m_pocketImage.spriteName = "IC_HAPPYPOCKET_1";
            m_button.normalSprite = "IC_HAPPYPOCKET_1";
        }
    }

    void LoadEffect()
    {
        // The effect prefab comes from CDNLoadManager when DunCallSample._VerCDN is set, and from
        // Resources otherwise. It is then parented under this button, 37 units above its centre.
        if (DunCallSample._VerCDN)
        {
            GameObject effect = CDNLoadManager.CreateEffect("GoldBoxStar");
            m_effect = Instantiate(effect) as GameObject;
        }
        else
        {
            m_effect = Instantiate(Resources.Load("Effects/Robby/GoldBoxStar")) as GameObject;
        }
        m_effect.transform.parent = m_transform;
        m_effect.transform.localScale = Vector3.one;
        m_effect.transform.localPosition = new Vector3(0, 37, 0);
    }

    public void SetOpen(bool b)
    {
        // Sprites are rewritten only on an actual change, since Update calls this every frame.
        if(m_isOpened != b)
        {
            m_isOpened = b;
            UpdateUI();
        }
    }

    void OnDisable()
    {
        m_isRequesting = false;
    }

    public void OnClickPocket()
    {
        if (TestMode)
        {
            StartCoroutine(SendUserPocketMoney());
            return;
        }

        if (m_isRequesting)
        {
            return;
        }

        if (m_isOpened)
        {
            // Closes the pocket right away to block a double claim. Update may open it again on
            // the next frame, but taps are ignored until the answer comes.
            m_isOpened = false;
            m_isRequesting = true;
            StartCoroutine(SendUserPocketMoney());
        }
        else
        {
            // Tapping while closed shows the same code.613 text that a refused claim shows.
            string msg = LanguageManager.Instance.GetTextValue("code.613");
            MsgBox.show(msg, "null");
        }
    }

    IEnumerator SendUserPocketMoney()
    {
        ResponseData r = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.OTHER_GETNEWPOCKETMONEY, r));
        // Cleared before the response is inspected, so taps are allowed again whatever the
        // outcome.
        m_isRequesting = false;

        var info = r.node;
        int err = r.responseCode;

        // Only an OK response with code 100 is handled; any other outcome shows nothing. A result
        // of 1 counts as a successful claim and clears PocketMoneyAccept, so Update then falls
        // back to the time check.
        if (r.isOK && err == 100)  // 성공
        {
            bool refCode = info["result"].AsInt.Equals(1);
            string msg = string.Empty;
            if (refCode)
            {
                msg = LanguageManager.Instance.GetTextValue("code.612");
                Singleton<WorldData>.Instance.m_playerData.PocketMoneyAccept = false;
            }
            else
            {
                msg = LanguageManager.Instance.GetTextValue("code.613");
            }
            MsgBox.show(msg, "null");
        }
    }
}
