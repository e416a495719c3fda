/*
 * Component that attaches a ShopInfoData to a GameObject so other code can read it from the
 * object.
 */
using UnityEngine;
using SimpleJSON;
using CodeStage.AntiCheat.ObscuredTypes;

public class ShopData : MonoBehaviour
{
    public ShopInfoData data;
}
