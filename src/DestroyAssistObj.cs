using UnityEngine;
using System.Collections;

/// <summary>
/// 조건체크나 막아줄 기능이 없는 보조용 오브젝트가 생성되고 바로 제거되는 것이 아닌 특정 시간이 지난 뒤 제거해준다.
/// </summary>
public class DestroyAssistObj : MonoBehaviour {

	public int n_DestroyDelay;

	// Use this for initialization
	void Start () {
		// A zero delay means the object is never removed by this component.
		if(n_DestroyDelay != 0)
		{
			StartCoroutine(Destroy(n_DestroyDelay));
		}
	}

	IEnumerator Destroy(int time)
	{
		yield return new WaitForSeconds(time);
		Destroy(this.gameObject);
	}
}
