using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// Drives in-app purchases through NIAPNativeExtension, with the merchant server in the loop. A
/// payload is fetched from the server, the payment is requested, and the resulting purchase is
/// posted back to the server. Only after the server answers is the purchase consumed. Native
/// results come back through the On...ByNaver callbacks, and most outcomes end in showNaverMessage,
/// which writes to the log, a popup and the on-screen text field.
/// </summary>
public class NIAPSample : MonoBehaviour {

    readonly string TEST_SKU_0 = "1000017817";
    readonly string TEST_SKU_1 = "1000017818";
    readonly string TEST_SKU_2 = "1000017860";
    readonly string TEST_PAYLOAD = "payLoad!@#$";

    /// <summary>
    /// Passed to requestPayment as its integer request code, both from the test button and from
    /// GetPayloadAPI.
    /// </summary>
    readonly int TEST_RESPONSE = 100;

    /// <summary>
    /// Text drawn by the OnGUI text field. It holds the last message from showNaverMessage, or the
    /// original purchase JSON after a purchase with a signature.
    /// </summary>
    private string str = string.Empty;

    void OnEnable() {

        // Assigns a new Hashtable on every enable rather than reusing the old one, because
        // Hashtable.Add throws on a duplicate key and this method can run more than once.
        Singleton<NetworkConnect>.Instance._Header = new Hashtable();
        Singleton<NetworkConnect>.Instance._Header.Add("UserCode", 19);
        Singleton<NetworkConnect>.Instance._Header.Add("Token", "YOUR_API_TOKEN");

        string base64EncodedPublicKey = "YOUR_NIAP_PUBLIC_KEY";

        NIAPNativeExtension.Instance.initialize(base64EncodedPublicKey);
    }

    void OnRetrieveProductsFinisedByNaver(NIAPResult result)
    {
        Debug.Log("OnRetrieveProductsFinisedByNaver:" + result.getResult());
        // The result is parsed as a JSON list, and each element becomes one product info. The
        // static productsInfoList is never cleared here, so calling this again appends the same
        // products a second time.
        JSONNode a = JSONNode.Parse(result.getResult());
        for (int i = 0 ; i < a.Count ; i++)
        {
            NIAPProductsInfo productsInfo = NIAPProductsInfo.Build(a[i]);
            NIAPNativeExtension.productsInfoList.Add(productsInfo);
        }

        showNaverMessage("product infos result : " + result.ToString());
    }
    
    void OnRetrieveProductsErrorByNaver(NIAPResultError error)
    {
        showNaverMessage("getProductDetails error code : " + error.getCode() + ", error message : " + error.getMessage());
    }
    
    void OnProductPurchasedByNaver(NIAPPurchase result) //Action<NIAPPurchase>
    {
        if (result == null)
        {
            return;
        }

        Debug.Log("requestPayment requestConsume result : " + result);

        NIAPPurchase purchase = (NIAPPurchase)result;

        // A purchase without original JSON or a signature is only shown to the user. It is neither
        // sent to the server nor consumed.
        if (purchase.getOriginalPurchaseAsJsonText() == null || purchase.getSignature() == null)
        {
            showNaverMessage("requestPayment result : " + result.ToString());
            return;
        }

        // Server verification runs as a coroutine, so this method returns before the server has
        // answered.
        StartCoroutine(SuccessPurchaseAPI(purchase));
        str = purchase.getOriginalPurchaseAsJsonText();
    }
    
    void OnProductPurchaseCanceledByNaver(NIAPResult result)
    {
        showNaverMessage("requestPayment canceled");
    }
    
    void OnProductPurchaseFailureByNaver(NIAPResultError error)
    {
        showNaverMessage("requestPayment error code : " + error.getCode() + ", error message : " + error.getMessage());
    }
    
    void OnConsumeSuccessByNaver(NIAPResult niapResult)
    {
        showNaverMessage("requestConsume niapResult : " + niapResult.ToString());
    }
    
    void OnConsumeFailureByNaver(NIAPResultError error)
    {
        showNaverMessage("requestConsume error code : " + error.getCode() + ", error message : " + error.getMessage());
    }
    
    void OnGetPurchasesSuccessByNaver(NIAPResult result)
    {
        showNaverMessage("getPurchases result : " + result.ToString());
    }
    
    void OnGetPurchasesFailureByNaver(NIAPResultError error)
    {
        showNaverMessage("getPurchases error code : " + error.getCode() + ", error message : " + error.getMessage());
    }
    
    void OnGetSinglePurchasesSuccessByNaver(NIAPResult result)
    {
        showNaverMessage("getSinglePurchases result : " + result.ToString());
    }
    
    void OnGetSinglePurchasesFailureByNaver(NIAPResultError error)
    {
        showNaverMessage("getSinglePurchases error code : " + error.getCode() + ", error message : " + error.getMessage());
    }

    /* Merchant*/

    IEnumerator GetPayloadAPI(string sku)
    {
        WWWForm form = new WWWForm();
        form.AddField("sku", sku);

        ResponseData r = new ResponseData();
        // Waits until nExecute has filled r. If r.isOK is false, nothing further happens and no
        // message is shown.
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.MERCHANT_GETPAYLOAD, r, form, false));
        JSONNode node = r.node;
        int err = r.responseCode;

        if (r.isOK)
        {
            if (err == (int)ERR.OK)
            {
                int niapRequestCode = TEST_RESPONSE;
                // Starts the payment using the payload issued by the server (node["payload"])
                // instead of the fixed TEST_PAYLOAD.
                NIAPNativeExtension.Instance.requestPayment(sku, niapRequestCode, node["payload"], OnProductPurchasedByNaver, OnProductPurchaseCanceledByNaver, OnProductPurchaseFailureByNaver);
            }
            else
                MsgBox.showBugMsg(r.url, r.responseCode);
        }
    }

    IEnumerator SuccessPurchaseAPI(NIAPPurchase result)
    {
        Debug.Log("call SuccessPurchaseAPI:" + result.ToString());

        WWWForm form = new WWWForm();

        // Sends each purchase field to the server, plus the raw original JSON and its signature.
        form.AddField("nonce", result.getNonce());
        form.AddField("paymentSeq", result.getPaymentSeq());
        form.AddField("productCode", result.getProductCode());
        form.AddField("purchaseType", result.getPurchaseType());
        form.AddField("developerPayload", result.getDeveloperPayload());
        form.AddField("paymentTime", result.getPaymentTime());
        form.AddField("purchaseToken", result.getPurchaseToken());
        form.AddField("signature", result.getSignature());
        form.AddField("paymentTime", result.getPaymentTime());
        form.AddField("original_json", result.getOriginalPurchaseAsJsonText());

        ResponseData r = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.MERCHANT_GETNTOCKEN, r, form, false));
        JSONNode node = r.node;
        int err = r.responseCode;

        if (r.isOK)
        {
            if (err == (int)ERR.OK)
            {
                string jsonData = result.getOriginalPurchaseAsJsonText();
                string signature = result.getSignature();

                // Consume is called only after the server reports OK, so a purchase is never
                // consumed unless the server has accepted it.
                NIAPNativeExtension.Instance.requestConsume(jsonData, signature, OnConsumeSuccessByNaver, OnConsumeFailureByNaver);

                // Logs "Purchase successful.".
                Debug.Log("구매 성공.");
            }
            else if (err == (int)ERR.PURCHASE_DUPLICATED_NONCE)
            {
                string jsonData = result.getOriginalPurchaseAsJsonText();
                string signature = result.getSignature();
                NIAPNativeExtension.Instance.requestConsume(jsonData, signature, OnConsumeSuccessByNaver, OnConsumeFailureByNaver);
            }
            else
                MsgBox.showBugMsg(r.url, r.responseCode);
        }
       
    }

    /* Gui & Text */
    void OnGUI()
    {
        // s is the fixed x position. h counts rows, and each control sits at y = (++h) * 50. The
        // six buttons land at y 50 to 300, and the text field at y 350.
        int s = 100;
        int h = 0;

        if (GUI.Button(new Rect(s, (++h) * 50, 200, 50), "init"))
        {
            // Repeats the initialization done in OnEnable so it can be run again by hand.
            string base64EncodedPublicKey = "YOUR_NIAP_PUBLIC_KEY";

            NIAPNativeExtension.Instance.initialize(base64EncodedPublicKey);
        }

        if (GUI.Button(new Rect(s, (++h) * 50, 200, 50), "getProductDetails"))
        {
            List<string> productIds = new List<string>();

            productIds.Add("1000018032");
            productIds.Add("1000018033");
            productIds.Add("1000018034");


            productIds.Add("1000017863");
            productIds.Add("1000017860");
            productIds.Add("1000017861");

            productIds.Add("1000017817");
            productIds.Add("1000017862");
            productIds.Add("1000017818");

            productIds.Add("1000018032");
            productIds.Add("1000018033");
            productIds.Add("1000018034");

            // Results arrive in OnRetrieveProductsFinisedByNaver, which appends them to
            // productsInfoList.
            NIAPNativeExtension.Instance.getProductDetails(productIds, OnRetrieveProductsFinisedByNaver, OnRetrieveProductsErrorByNaver);
        }

        if (GUI.Button(new Rect(s, (++h) * 50, 200, 50), "getPurchases"))
        {
            NIAPNativeExtension.Instance.getPurchases(OnGetPurchasesSuccessByNaver, OnGetPurchasesFailureByNaver);
        }

        if (GUI.Button(new Rect(s, (++h) * 50, 200, 50), "requestPayment 0"))
        {
            string sku = TEST_SKU_0;
            string payload = TEST_PAYLOAD;
            int response = TEST_RESPONSE;
            // Requests payment straight away with the fixed test payload, skipping the merchant
            // server call in GetPayloadAPI.
            NIAPNativeExtension.Instance.requestPayment(sku, response, payload, OnProductPurchasedByNaver, OnProductPurchaseCanceledByNaver, OnProductPurchaseFailureByNaver);
        }

        if (GUI.Button(new Rect(s, (++h) * 50, 200, 50), "getPayloadAPI"))
        {
            // Starts the server-backed flow: GetPayloadAPI, then requestPayment, then
            // OnProductPurchasedByNaver, then SuccessPurchaseAPI, then requestConsume.
            StartCoroutine(GetPayloadAPI(TEST_SKU_0));
        }

        if (GUI.Button(new Rect(s, (++h) * 50, 200, 50), "consume"))
        {
            // Fetches every owned purchase and consumes each one directly, without asking the
            // merchant server.
            NIAPNativeExtension.Instance.getPurchases(
                delegate (NIAPResult result)
                {
                    JSONNode a = JSON.Parse(result.getResult());
                    for (int i = 0; i < a.Count; i++)
                    {
                        NIAPPurchase pc = NIAPPurchase.Build(a[i]);
                    
                        Debug.Log("1:" + a[i].ToString());
                        Debug.Log("2:" + pc.getOriginalPurchaseAsJsonText());
                        
                        // Removes escaping from the stored JSON. A backslash-quote becomes a plain
                        // quote, and pairs of backslashes are dropped. For example, {\"a\":1}
                        // becomes {"a":1}.
                        string jsonData = pc.getOriginalPurchaseAsJsonText()
                            .Replace(@"\" + @"""", @"""")
                            .Replace(@"\" + @"\", string.Empty)
                            .Replace(@"\\", string.Empty);

                        Debug.Log(jsonData);
                        // Parses the cleaned string again only to log it. The parsed result is not
                        // used.
                        Debug.Log("3:" + JSON.Parse(jsonData));
                        Debug.Log("4:" + JSON.Parse(jsonData).ToString());

                        string signature = pc.getSignature();
                        // One requestConsume call is made per purchase in the list. If the list is
                        // empty, nothing is consumed.
                        NIAPNativeExtension.Instance.requestConsume(jsonData, signature, OnConsumeSuccessByNaver, OnConsumeFailureByNaver);
                    }
                },
                delegate (NIAPResultError error)
                {
                    showNaverMessage("getPurchases error code : " + error.getCode() + ", error message : " + error.getMessage());
                }
            );
        }

        // Redrawn every OnGUI pass, so it always shows the current value of str.
        GUI.TextField(new Rect(s, (++h) * 50, 600, 20), str);
    }

    /// <summary>
    /// The common end point for most callbacks. It logs the message, shows it in a popup, and
    /// stores it in str for the text field.
    /// </summary>
    void showNaverMessage(string message)
    {
        Debug.Log(message);
        AN_PoupsProxy.showMessage("show", message);
        str = message;
    }
}
