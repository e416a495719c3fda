/*
 * Shows a shop banner at most once a day and records when it may reappear. On enable it hides the
 * panel and reads a tick timestamp from PlayerPrefsX. If that date is earlier than today, Show
 * loads a localized texture, opens the panel and stores the current time. The buy button maps a
 * string key to the store's product ID, sets the static pending flag and starts the payload
 * coroutine. The result returns through OnProductConsumed on Google Play or the static
 * oOnProductConsumed, and setDay rewrites the timestamp.
 */
using Define;
using SmartLocalization;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 원데이 배너 매니저
/// </summary>
public class ShopOneDayBannerManager : MonoBehaviour {
    /// <summary>
    /// Holds one package's product ID for each supported store.
    /// </summary>
    public struct SkuData {
        public string GoogleSKU;
        public string NaverProductID;
    }

    /// <summary>
    /// SKU List
    /// </summary>
    public static readonly Dictionary<string, SkuData> skuList = new Dictionary<string, SkuData>(){
        {"0", new SkuData() {GoogleSKU = "com.synevan.pp.package0001", NaverProductID = "1000018032"}},
        {"1", new SkuData() {GoogleSKU = "com.synevan.pp.package0002", NaverProductID = "1000018033"}},
        {"2", new SkuData() {GoogleSKU = "com.synevan.pp.package0003", NaverProductID = "1000018034"}}
    };

    /// <summary>
    /// Show may switch this to the English name, and the change lasts for this object's lifetime.
    /// </summary>
    private string TEXTURE_NAME = "oneday";
    public readonly string ON_PRODUCT_CONSUMED = "on_product_consumed";
    public UITexture image;
    public GameObject panel; 
    /// <summary>
    /// Static so the static oOnProductConsumed can tell whether the pending purchase came from this
    /// banner.
    /// </summary>
    private static bool isOndayItem = false;  //결제한 상품이 원데이 상품(oOnProductConsumed 에서 사용됨)

    #region Override Mono
    private void OnEnable() {
        Debug.Log("Enable!!!");

        panel.SetActive(false);
        CheckShopOnedayBanner();
    }

    #endregion

    #region Private
    //원데이 배너의 체크여부 확인 
    private void CheckShopOnedayBanner() {
        long _longData = PlayerPrefsX.GetLong(OPTION_DEFINE.SHOP_ONEDAY_BANNER_DATETIME.ToString());
        DateTime _date = new DateTime(_longData);
        Debug.Log(_date);
        Debug.Log(DateTime.Now.Day - _date.Day);
        // A stored 0 is year 1, so the banner shows; otherwise it shows only from the day after
        // the stored date.
        if (DateTime.Now.Date > _date.Date || _longData == 0) {
            Show();
        }
    }

    private void Show() {
        Debug.Log("ShopOneDayBannerManager.show");

        if(LanguageManager.Instance.LoadedLanguage != Define.Define.LANG_KO) {
            // Every non-Korean language uses the English texture.
            TEXTURE_NAME = "oneday_" + Define.Define.LANG_EN;
        }
        if (DunCallSample._VerCDN) {
            image.mainTexture = CDNLoadManager.LoadTexture(TEXTURE_NAME);
        } else {
            image.mainTexture = Resources.Load("Texture/" + TEXTURE_NAME) as Texture;
        }
        panel.SetActive(true);
        // Storing today's ticks keeps the banner hidden until tomorrow.
        PlayerPrefsX.SetLong(OPTION_DEFINE.SHOP_ONEDAY_BANNER_DATETIME.ToString(), DateTime.Now.Ticks);
    }

    private void Close() {
        panel.SetActive(false);
        MsgBox.closePopup();
    }

    #endregion

    #region Button Events
    private void OnClickCloseBtn() {
        // Hands MsgBox this object with the method name "Close" alongside the localized texts.
        MsgBox.show(
            LanguageManager.Instance.GetTextValue("code.420"),
            BtnType.TwoBTN,
            LanguageManager.Instance.GetTextValue("code.63"),
            gameObject,
            "Close",
            MsgBox.LABEL,
            MsgBox.instance.gameObject,
            MsgBox.FUNC_NAME,
            "null"
            );
    }

    private void OnClickBuyBtn(object[] _param) {
        GameObject _btn = _param[0] as GameObject;
        // The key must be one of skuList's keys; an unknown key throws KeyNotFoundException for
        // either store.
        string _skuKey = _param[1] as string;

        Debug.Log("OnClickBuyBtn:" + _skuKey);
        
        var sku = string.Empty;

        switch (BuildDefine.storeType) {
            case STORE_TYPE.NONE:
                break;
            case STORE_TYPE.GOOGLE_PLAY:
                // Only Google Play gets a consume handler, and OnProductConsumed removes it again
                // so each purchase is handled once.
                AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
                sku = skuList[_skuKey].GoogleSKU;
                break;
            case STORE_TYPE.NAVER_NSTORE:
                sku = skuList[_skuKey].NaverProductID;
                break;
            case STORE_TYPE.MAX:
                break;
        }

        // Set before the request so oOnProductConsumed accepts the result that follows.
        isOndayItem = true;
        StartCoroutine(EventStore._EventStore.GetPayloadAPI(sku));

        Close();
    }

    private void OnProductConsumed(BillingResult result) {
        AndroidInAppPurchaseManager.ActionProductConsumed -= OnProductConsumed;

        setDay(result.isSuccess);
    }

    #endregion

    public static void oOnProductConsumed(bool isBuy) {
        // Ignores results from purchases this banner did not start, and clears the flag so only
        // the first result counts.
        if (!isOndayItem) {
            return;
        }
        isOndayItem = false;
        setDay(isBuy);
    }

    private static void setDay(bool isBuy) {
        DateTime _checkTime = DateTime.Now;
        
        if (isBuy) { //구매시
            // A purchase moves the date to the month's last day: buying on the 10th of a 31-day
            // month stores the 31st, so the banner returns on the 1st of the next month.
            _checkTime = new DateTime(_checkTime.Year, _checkTime.Month, DateTime.DaysInMonth(_checkTime.Year, _checkTime.Month));
        }

        // On failure the current time is stored, so the banner returns tomorrow.
        PlayerPrefsX.SetLong(OPTION_DEFINE.SHOP_ONEDAY_BANNER_DATETIME.ToString(), _checkTime.Ticks);
    }

    private void OnClickRefundBtn() {
        // Opens the Korean refund page whatever the loaded language.
        Application.OpenURL(Define.Define.refund_url_ko);
    }
}
