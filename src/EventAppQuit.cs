/*
 * Drives a quit-confirmation panel: Start registers the static Instance and hides the panel,
 * Cancel hides it and calls Application.CancelQuit, and Quit hides it and calls Application.Quit.
 */
using UnityEngine;

public class EventAppQuit : MonoBehaviour
{
	public GameObject UI_AppQuit;

	public static EventAppQuit Instance;

	public EventAppQuit()
	{
	}

	private void OnClickCancel()
	{
		this.UI_AppQuit.SetActive(false);
		Application.CancelQuit();
	}

	private void OnClickQuit()
	{
		this.UI_AppQuit.SetActive(false);
		Application.Quit();
	}

	private void Start()
	{
		EventAppQuit.Instance = this;
		if (this.UI_AppQuit != null)
		{
			this.UI_AppQuit.SetActive(false);
		}
	}
}
