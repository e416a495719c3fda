using UnityEngine;

public class EventSetting : MonoBehaviour
{
	public GameObject PanelSetting;

	/// <summary>
	/// The main model view is hidden only if it exists, so the settings panel shows on its own.
	/// </summary>
	void OnSettingOpen()
	{
		if(Singleton<ModelGroup>.Instance.Model_Deck != null)
		Singleton<ModelGroup>.Instance.Model_Deck.SetActive(false);
		PanelSetting.SetActive(true);
	}
	void OnSettingExit()
	{
		// Restores the model hidden in OnSettingOpen.
		if(Singleton<ModelGroup>.Instance.Model_Deck != null)
		Singleton<ModelGroup>.Instance.Model_Deck.SetActive(true);
		PanelSetting.SetActive(false);
	}
}
