using UnityEngine;
using System.Collections.Generic;
using Define;

/// <summary>
/// Test-only loader that hands the two team lists to ColGlobal once, then disables itself so the
/// same data is not reused.
/// </summary>
public class ColTest : MonoBehaviour {
	public List<int> myTeamData;
	public List<int> enemyTeamData;

	void callData()
	{
		//아군과 적군의 정보를 입력 안하면 메세지
		if(myTeamData.Count == 0 || enemyTeamData.Count == 0)
		{
			Debug.Log ("What the hell r u doing? set data!!!");
			return;
		}
		//ColGlobal 의 makeTempData로 정보를 넘김
		ColGlobal.Col_Global.makeTempData(myTeamData,enemyTeamData);
		//쓴 정보를 다른곳에서 또 쓰면 큰일나니까 비활성화
		gameObject.SetActive(false);
	}
}
