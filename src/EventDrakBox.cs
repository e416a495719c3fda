/*
 * On click, hides TargetObj. For the NowShow type with an EventQuest instance, it also shows
 * Camera_1 unless the player is in rest mode.
 */
using UnityEngine;

public class EventDrakBox : MonoBehaviour {
	public GameObject TargetObj;
	public viewModelType  type = viewModelType.NowShow;

	private void OnClick()
	{
		if(type == viewModelType.NowShow)
		{
			if (EventQuest.instance != null)
			{
				if(Singleton<WorldData>.Instance.m_playerData.RestMode == true)				
					BackgroundManager.Camera_1.SetActive(false);
				else BackgroundManager.Camera_1.SetActive(true);
			}
		}
		TargetObj.SetActive(false);
	}
}
