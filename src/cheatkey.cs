using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Developer test panel that sends item grants to the game server; the panel object is shown and
/// hidden by the Cheat and Exit buttons.
/// </summary>
public class cheatkey : MonoBehaviour 
{
	public GameObject Obj_Cheat;

	// Use this for initialization
	void Start () 
	{
	}

    // Update is called once per frame
    void Update () 
	{
	}
	
	// Cheat 버튼 눌렀을시
	void ShowCheat()
	{
		Obj_Cheat.SetActive(true);
	}

	// Exit 버튼
	void ExitCheat()
	{
		Obj_Cheat.SetActive(false);
	}

	// 유저아이템 넣기
	void OnCheat(GameObject obj) 
	{
		//obj 에 아이템 인덱스, 아이템수량 가지고 있는 스크립트 등록
		int itemindex = obj.GetComponent<cheatdata> ().cheatindex;
		// Both values come from the cheatdata component on the clicked button, so every button
		// calling this needs that component.
		int itemamount = obj.GetComponent<cheatdata> ().cheatcount;

		// Runs as a coroutine because the request waits on the network; OnCheat returns before the
		// item is granted.
		StartCoroutine (INSERTIMTEAPI (itemindex, itemamount));
	}

	// [ 유저 아이템 넣기 ] 
	// 치트버튼 : itemindex = 룬 축복 정화 현세 사신 의 인덱스
	// ItemData.xml >> attribute_index
	IEnumerator OnCheat_Rune()
	{
		//축복
		yield return StartCoroutine(INSERTIMTEAPI(5301, 99)); 

		//정화
		yield return StartCoroutine(INSERTIMTEAPI(5302, 99));

		//현세
		yield return StartCoroutine(INSERTIMTEAPI(5303, 99)); 

		//사신
		yield return StartCoroutine(INSERTIMTEAPI(5304, 99)); 

		//운명
		yield return StartCoroutine(INSERTIMTEAPI(5305, 99));
	}

	// [ 유저 아이템 넣기 ] 
	// 치트버튼 : itemindex = 부활스크롤 등
	// ItemData.xml >> downattribute_index
	IEnumerator OnCheat_Scroll()
	{
		//용기
		yield return StartCoroutine(INSERTIMTEAPI(5101, 99)); 

		//기원
		yield return StartCoroutine(INSERTIMTEAPI(5102, 99));

		//소원
		yield return StartCoroutine(INSERTIMTEAPI(5103, 99)); 

		//갈망
		yield return StartCoroutine(INSERTIMTEAPI(5104, 99)); 

		//환생
		yield return StartCoroutine(INSERTIMTEAPI(5105, 99));

		//부활
		yield return StartCoroutine(INSERTIMTEAPI(5106, 99));
		
		//소멸
		yield return StartCoroutine(INSERTIMTEAPI(5107, 99));
	}

	// 아이템 넣기 
	IEnumerator INSERTIMTEAPI(int itemindex, int itemamount)
	{
		// Waits a single frame only, then continues even if caching is still not ready.
		if(!Caching.ready)
			yield return null;
		
		WWWForm form = new WWWForm ();
		
		form.AddField("item_index", itemindex);
		form.AddField("amount", itemamount);
		
		// nExecute fills this object in place; it is read only after the yield, once the request
		// has finished.
		ResponseData r = new ResponseData ();
		// 유저 아이템 넣기
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.OTHER_INSERTITEM, r, form, false));
		
		if (r.isOK)
		{
			var N = r.node;
			
			// Only code 100 is treated as a successful grant; any other code, or a failed request,
			// ends without a log.
			int err =  r.responseCode;
			
			// 유저아이템에 등록
			if (err == 100)
			{
				// A missing table entry only logs the index, since the server has already granted
				// the item.
				ItemData d = Singleton<XMLSingleton>.Instance.FindItemList(itemindex);
				if((d != null) && (d.name != null))
				{
					GameUtils.GameDebug.Log(d.name);
				}
				else
				{
					GameUtils.GameDebug.Log("not exist item table ; " + itemindex);
				}
			}
		}
	}
}
