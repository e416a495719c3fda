/*
 * A Unity singleton component that keeps itself across scene loads. Its heartbeat and server-time
 * members are marked obsolete and do nothing except log once. ResponseData carries a request's
 * parsed JSON, success flag, code, raw text and URL.
 */
using System;

using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using GameUtils;

/// <summary>
/// 서버와 시간 및 회선상태를 체크하는 클래스
/// </summary> 
public class HeartBeat : Singleton<HeartBeat>
{
	void Start()
	{
		// Passing the component still keeps its whole GameObject alive when scenes change.
		DontDestroyOnLoad(this);
	}

	[System.Obsolete("하트비트는 더이상 사용하지 않습니다.")]
	public void check() {}



	[System.Obsolete("하트비트는 더이상 사용하지 않습니다.")]
	IEnumerator sendHeartBeat()
	{
		GameDebug.Log("sendHeartBeat");
		yield break;
	}

	[System.Obsolete("getServerTime 더이상 사용하지 않습니다.")]
	public IEnumerator getServerTime()
	{
		yield break;
	}
}

public class ResponseData
{
	public SimpleJSON.JSONNode node = null;
	public bool isOK = false;
	public int responseCode = 1;
	public string wwwText = string.Empty;
	public string url = string.Empty;
}
