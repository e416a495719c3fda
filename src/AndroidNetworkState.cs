/*
 * Takes the network type reported by the Android side and stores it upper-cased. WIFI allows
 * downloads, MOBILE allows downloads but still blocks, and anything else disables downloads. When
 * blocked, the download coroutine is stopped and the network prompt is shown.
 */
using UnityEngine;
using System;

public class AndroidNetworkState : MonoBehaviour {

	public void onReceive(string result)
	{
		GameUtils.GameDebug.Log("NetworkState .... " + result);
		// android 에서 각 네트웍 상태 넘어옴
		
		DunCallSample.m_Network = result.ToUpper(); 
		
		bool IsNetStateBlock = false;	// 네트워크막아야하는가
		// Compares the raw string, so only an exact upper-case match counts; "wifi" falls to the
		// else branch.
		if(result == "WIFI")
		{
			DunCallSample.b_download = true;
			IsNetStateBlock = false;
		}
		else if(result == "MOBILE")
		{
			DunCallSample.b_download = true;
			IsNetStateBlock = true;
		}
		else
		{
			DunCallSample.b_download = false;
			IsNetStateBlock = true;
		}
		
		if(IsNetStateBlock)
			if(DunCallSample._DunCall != null && DunCallSample._DunCall.NetworkBox != null)
			{
				DunCallSample._DunCall.StopCoroutine(DunCallSample._DunCall.DownloadAssetbundles());
				DunCallSample._DunCall.NetworkBox.SetActive(true);
			}
	}
}
