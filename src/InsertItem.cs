/*
 * Sends the item index and amount typed into two labels to the server's insert-item endpoint as
 * form fields. On success it logs the item's name from the local XML item table. The request runs
 * as a nested coroutine, and its result is read from the shared ResponseData after it finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InsertItem : MonoBehaviour {
    /// <summary>
    /// 지급할 아이템 고유번호
    /// </summary>
    public UILabel xmlLabel;
    /// <summary>
    /// 지급할 아이템 수량
    /// </summary>
    public UILabel amountLabel;

    /// <summary>
    /// 아이템 지급하는 API
    /// </summary>
    IEnumerator INSERTIMTEAPI()
    {
        // If the cache is not ready, this waits one frame only, then continues.
        if (!Caching.ready)
        {
            yield return null;
        }

        WWWForm form = new WWWForm();
        form.AddField("item_index", xmlLabel.text);
        form.AddField("amount", amountLabel.text);

        ResponseData r = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.OTHER_INSERTITEM, r, form, false));

        int err;
        err = r.responseCode;

        if (r.isOK)
        {
            // Code 100 is required on top of isOK before the lookup runs.
            if (err == 100)
            {
                // int.Parse throws if the label text is not a whole number.
                ItemData d = XMLSingleton.Instance.FindItemList(int.Parse(xmlLabel.text));
                if (d != null && d.name != null) 
                {
                    Debug.Log(d.name);
                }
                else 
                {
                    Debug.Log("not exist item table ; " + xmlLabel.text);
                }
            }
        }
    }
}
