/*
 * Fills a dungeon info panel from XML data for one world-map index: boss icon, rank and stats,
 * reward slots, energy cost, and whether the start button shows. Rewards come from the
 * slash-separated MLT_GetItem string and are capped at 8. An id of 0 hides a slot, ids below 1000
 * are shown as pets through the PetIcon child, and larger ids are shown as items through the Slot
 * child's EventSlot. Slots left over after the parsed entries are hidden.
 */
using UnityEngine;

public class DungeonInfoWindow : MonoBehaviour
{
	public UISprite spBossIcon;
	public UILabel lbBossName;
	public UILabel lbHP;
	public UILabel lbMinATK;
	public UILabel lbMaxATK;
	public UILabel lbDEF;
	public GameObject[] objReward;
	public UILabel lbRequireEnergy;
	public UIButton startBtn;
	

	public void setInfo (int dungeonIndex, bool isOpen)
	{
		WorldMapData WMData = XMLSingleton.Instance.FindWorldMapData (dungeonIndex);
		MonsterData MonData = XMLSingleton.Instance.FindMonList (WMData.MLT_Boss);

		// On missing monster data, nothing below runs, so labels, rewards and the start button
		// keep whatever they showed before.
		if (MonData == null) {
			Debug.LogError ("MonsterData is null = " + WMData.MLT_Boss);
			return;
		}

		spBossIcon.spriteName = MonData.MT_Icon;
        // The Rank child is optional; the icon is still set without it.
        Transform tf = spBossIcon.transform.FindChild("Rank");
        if (tf != null)
        {
            tf.GetComponent<UISprite>().spriteName = UIManager.CreatureRank(MonData.MT_Value);
            tf.GetComponent<UISprite>().MakePixelPerfect();
        }
		lbBossName.text = MonData.MT_Name;
		lbHP.text = MonData.MT_HP.ToString ();
		lbMinATK.text = MonData.MT_Attack.ToString ();
		lbMaxATK.text = MonData.MT_MAttack.ToString ();
		lbDEF.text = MonData.MT_Defence.ToString ();

		// For example, "1203/15/0" yields three entries: an item, a pet and a hidden slot. More
		// than 8 entries are cut to 8.
		string[] itemList = WMData.MLT_GetItem.Split ('/');
		int itemCount = itemList.Length;
		if (itemCount > 8) {
			itemCount = 8;
		}

		for (int i = 0; i < itemCount; i++) {

			// objReward must have at least itemCount elements. Null elements are skipped, but a
			// short array throws.
			GameObject obj = objReward [i];
			
			if (obj == null) {
				Debug.LogError ("DungeonInfoWindow.setInfo error : objReward is null " + i);
				continue;
			}
			
			// int.Parse throws FormatException on a non-numeric entry, including the empty entry
			// that a trailing slash produces.
			int index = int.Parse(itemList [i]);
			byte iconType = 0; // 0 : item, 1 : pet, 2 : egg

			if (index == 0) {
				obj.gameObject.SetActive (false);
				
			} else {
				obj.gameObject.SetActive (true);

				// The split is at 1000: 15 is looked up as a pet, while 1203 is looked up as an
				// item.
				if (index < 1000) {
					////////////////////////////////////////
					// 펫
					////////////////////////////////////////

					PetData petData = XMLSingleton.Instance.FindPetList (index);
					iconType = 1;


					// When the lookup fails, the slot's children are left as they were, yet
					// ChildIndex below still records the index.
					if (petData == null) {
						Debug.LogError ("DungeonInfoWindow.setInfo error : petData is null " + index);
					} else {
						// The item slot is hidden so only the pet icon shows. The atlas is
						// switched to the creature atlas that holds pet icon sprites.
						obj.transform.FindChild("Slot").gameObject.SetActive(false);

						obj.transform.FindChild("PetIcon").gameObject.SetActive(true);
						obj.transform.FindChild("PetIcon").GetComponent<UISprite>().atlas = WorldData.Instance.m_atlasData.ATLAS_CREATURE;
						obj.transform.FindChild("PetIcon").GetComponent<UISprite>().spriteName = petData.Cre_Icon;
                        if (obj.transform.FindChild("PetIcon/Rank") != null)
                        {
                            Transform tf2 = obj.transform.FindChild("PetIcon/Rank");
                            tf2.GetComponent<UISprite>().spriteName = UIManager.CreatureRank(petData.Cre_Value);
                            tf2.GetComponent<UISprite>().MakePixelPerfect();
                            tf2.gameObject.SetActive(true);
                            tf2.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                        }
					}
				}
				else {
					//////////////////////////////////////////
					// 아이템
					//////////////////////////////////////////

					ItemData itemData = XMLSingleton.Instance.FindItemList(index);
                    iconType = 0;

					if(itemData == null) {
						Debug.LogError ("DungeonInfoWindow.setInfo error : itemData is null " + i);
					} else {
						obj.transform.FindChild("PetIcon").gameObject.SetActive(false);
						
						obj.transform.FindChild("Slot").GetComponent<EventSlot>().setSlotData(itemData, (short)1, 0, 0.9f, true);
                        obj.transform.FindChild("Slot").GetComponent<EventSlot>().SetActiveCountLabel(false);
						obj.transform.FindChild("Slot").gameObject.SetActive(true);
					}
				}

				// Stores the reward id and icon type on the slot object: 1 for a pet, 0 for an
				// item.
				obj.gameObject.GetComponent<ChildIndex> ().SetData (index, 0, iconType);
			}
		}

		// Hides the slots after the parsed entries, bounded by both 8 and the array length.
		for (int i = itemCount; i < 8 && i < objReward.Length; i++) {
			if (objReward [i] != null) {
				objReward [i].SetActive (false);
			}
		}

		if (lbRequireEnergy != null) {
			lbRequireEnergy.text = string.Format("-{0}", WMData.MLT_UseEng);
		}

		// The start button appears only when isOpen is true.
		NGUITools.SetActive(this.startBtn.gameObject, isOpen);
	}
}
