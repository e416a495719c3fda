/*
 * Describes one crafting material slot. SetMaterialData toggles the material carried by the given
 * object into or out of one of three shared selected-material fields on EventMakeItem, chosen by
 * its kind index. The object's "Sprite" child is shown while the material is selected and hidden
 * when it is deselected.
 */
using UnityEngine;

public class MakeItemMaterialInfo : MonoBehaviour
{
	public byte MaterialKindIndex;
	public int MaterialDataIndex;
	public byte MaterialStrengthen;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	/// <summary>
	/// Reads the MakeItemMaterialInfo on obj, not on this instance. Choosing a data index that is
	/// already selected for that kind clears it to 0 and hides the sprite. Any other index replaces
	/// the selection and sets b_StrItem from whether MaterialStrengthen is non-zero. All three
	/// kinds share b_StrItem, so the latest selection decides it, and deselecting leaves it
	/// unchanged.
	/// </summary>
	void SetMaterialData (GameObject obj)
	{
		GameUtils.GameDebug.Log("MaterialSetting Complete");
		MakeItemMaterialInfo matinfo = obj.GetComponent<MakeItemMaterialInfo>();
		if(matinfo.MaterialKindIndex == 1) {
			if(EventMakeItem.MakeNeedItem_1 == matinfo.MaterialDataIndex) {
				obj.transform.FindChild("Sprite").GetComponent<UISprite>().alpha = 0;
				EventMakeItem.MakeNeedItem_1 = 0;
			} else {
				obj.transform.FindChild("Sprite").GetComponent<UISprite>().alpha = 1;
				EventMakeItem.MakeNeedItem_1 = matinfo.MaterialDataIndex;
				if(matinfo.MaterialStrengthen != 0) {
					EventMakeItem.b_StrItem = true;
				} else {
					EventMakeItem.b_StrItem = false;
				}
			}
		} else if(matinfo.MaterialKindIndex == 2) {
			if(EventMakeItem.MakeNeedItem_2 == matinfo.MaterialDataIndex) {
				obj.transform.FindChild("Sprite").GetComponent<UISprite>().alpha = 0;
				EventMakeItem.MakeNeedItem_2 = 0;
			} else {
				obj.transform.FindChild("Sprite").GetComponent<UISprite>().alpha = 1;
				EventMakeItem.MakeNeedItem_2 = matinfo.MaterialDataIndex;
				if(matinfo.MaterialStrengthen != 0) {
					EventMakeItem.b_StrItem = true;
				} else {
					EventMakeItem.b_StrItem = false;
				}
			}
		} else if(matinfo.MaterialKindIndex == 3) {
			if(EventMakeItem.MakeNeedItem_3 == matinfo.MaterialDataIndex) {
				obj.transform.FindChild("Sprite").GetComponent<UISprite>().alpha = 0;
				EventMakeItem.MakeNeedItem_3 = 0;
			} else {
				obj.transform.FindChild("Sprite").GetComponent<UISprite>().alpha = 1;
				EventMakeItem.MakeNeedItem_3 = matinfo.MaterialDataIndex;
				if(matinfo.MaterialStrengthen != 0) {
					EventMakeItem.b_StrItem = true;
				} else {
					EventMakeItem.b_StrItem = false;
				}
			}
		} else {
			// Kind indices other than 1, 2 and 3 only log an error and change nothing.
			Debug.LogError("Exist Not MakeitemMaterial");
		}
	}
}
