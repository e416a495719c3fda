using UnityEngine;

/// <summary>
/// Pause menu of a dungeon, the dungeon's counterpart of PVPExitWindow. NotEscape blocks leaving
/// while the result is shown; once b_GoVillage is set the run is over and Escape leaves for the
/// village.
/// </summary>
public class DUN_EXIT : MonoBehaviour
{
	public static DUN_EXIT Main;
	public static bool NotEscape = false;
	public static bool b_GoVillage = false;

	public GameObject PausePopup;

	void Awake()
	{
		Main = this;
	}

	void OnDestroy()
	{
		if (Main == this)
		{
			Main = null;
		}
	}

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape) == false || NotEscape)
		{
			return;
		}
		if (b_GoVillage)
		{
			if (DungeonGlobal.D_GLOBAL != null)
			{
				DungeonGlobal.D_GLOBAL.GoVillage();
			}
			return;
		}
		if (PausePopup != null && PausePopup.activeSelf)
		{
			POPUPHIDE();
		}
		else
		{
			POPUPVIEW();
		}
	}

	public void POPUPVIEW()
	{
		if (PausePopup != null)
		{
			PausePopup.SetActive(true);
		}
		DunBuTime.setTimeScale(0f, false);
	}

	public void POPUPHIDE()
	{
		if (PausePopup != null)
		{
			PausePopup.SetActive(false);
		}
		DungeonGlobal.updateTimeScale();
	}
}
