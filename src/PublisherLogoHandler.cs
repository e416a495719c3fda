/*
 * Logs the logo animation's start and end, and on end starts the patcher through DunCallSample.
 */
using UnityEngine;

public class PublisherLogoHandler : MonoBehaviour 
{
	// spine animtion delegate
	void onAniStart()
	{
		Debug.Log("PublisherLogoHandler.onAniStart" );
	}
	
	void onAniEnd()
	{
		Debug.Log("PublisherLogoHandler.onAniEnd" );
        DunCallSample._DunCall.StartPatcher();
	}
	
}
