using UnityEngine;

public class EventSetting : MonoBehaviour
{
	public GameObject PanelSetting;

	/// <summary>
	/// The main model view is hidden only if it exists, so the settings panel shows on its own.
	/// </summary>
	void OnSettingOpen()
	{
		if(UIManager.UI.UI_MainModelView != null)
		UIManager.UI.mainModelSetActive(false);
		PanelSetting.SetActive(true);
	}
	void OnSettingExit()
	{
		// Restores the model hidden in OnSettingOpen.
		if(UIManager.UI.UI_MainModelView != null)
		UIManager.UI.mainModelSetActive(true);
		PanelSetting.SetActive(false);
	}
}
