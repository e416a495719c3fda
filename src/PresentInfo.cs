/*
 * Per-object data for one present entry: user code and name, item details, amount, time, and the
 * isBuyedCash flag.
 */
using UnityEngine;

public class PresentInfo : MonoBehaviour {

    public int DataIndex = 0;
    public int UserCode = 0;
    public string userName;
    public int ItemIndex = 0;
    public string ItemIcon;
    public string ItemName;
    public System.DateTime time;
    public int amount;
    public bool isBuyedCash = false;
}
