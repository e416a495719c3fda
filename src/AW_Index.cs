/*
 * On click, stores AWINDEX as EventAssociation.GroupType and requests GroupRankAPI for it.
 */
using UnityEngine;

public class AW_Index : MonoBehaviour {
	public int AWINDEX;
	
	private void OnClickBtn() {
		EventAssociation.GroupType = AWINDEX;
		StartCoroutine(Singleton<EventAssociation>.Instance.GroupRankAPI(AWINDEX));
	}
}
