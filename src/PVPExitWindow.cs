/*
 * Runs the PvP pause flow from the Escape key and UI calls. Showing the pause popup stops time
 * through DunBuTime, and hiding it restores the scale through ColGlobal. The options panel and the
 * give-up message box each take the pause popup's place while they are open. Instance is set in
 * Awake and cleared in OnDestroy.
 */
using SmartLocalization;
using UnityEngine;

public class PVPExitWindow : MonoBehaviour
{
	public static PVPExitWindow Instance;

	public GameObject PausePopup;

	public GameObject PauseBtn;

	public void SetExitable(bool b)
	{
		this.PauseBtn.SetActive(b);
	}

	private void Awake()
	{
		Instance = this;
	}

	private void Update()
	{
		// Escape does nothing while the pause button is hidden (see SetExitable) or the block
		// panel is shown. Otherwise an open options panel is closed first, then a shown message
		// box, and only then is the pause popup toggled.
		if (Input.GetKeyUp(KeyCode.Escape) && this.PauseBtn.activeSelf && !BlockPannel.instance.panel.gameObject.activeSelf)
		{
			if (OptionManager.instance && OptionManager.instance.panel.activeSelf)
			{
				this.SettingPopupOFF();
				return;
			}
			if (!this.PausePopup.activeSelf)
			{
				if (!MsgBox.instance.box.activeSelf)
				{
					this.POPUPVIEW();
					return;
				}
				this.GiveUpPopupOFF();
				return;
			}
			else
			{
				this.POPUPHIDE();
			}
		}
	}

	private void OnDestroy()
	{
		Instance = null;
	}

	public void POPUPVIEW()
	{
		this.PausePopup.SetActive(true);
		DunBuTime.setTimeScale(0f, false);
	}

	public void POPUPHIDE()
	{
		this.PausePopup.SetActive(false);
		ColGlobal.updateTimeScale();
	}

	private void SettingPopupON()
	{
		if (OptionManager.instance)
		{
			OptionManager.instance.Show();
		}
		this.PausePopup.SetActive(false);
	}

	private void SettingPopupOFF()
	{
		if (OptionManager.instance)
		{
			OptionManager.instance.OnExit();
		}
		this.PausePopup.SetActive(true);
	}

	private void GiveUpPopupON()
	{
		this.PausePopup.SetActive(false);
		string textValue = LanguageManager.Instance.GetTextValue("code.380");
		// The two buttons call back into this object by method name: the first runs Exit and the
		// second runs GiveUpPopupOFF, which brings the pause popup back.
		MsgBox.show(textValue, BtnType.TwoBTN, LanguageManager.Instance.GetTextValue("code.83"), base.gameObject, "Exit", LanguageManager.Instance.GetTextValue("code.63"), base.gameObject, "GiveUpPopupOFF", "null");
	}

	private void GiveUpPopupOFF()
	{
		this.PausePopup.SetActive(true);
		MsgBox.closePopup();
	}

	private void Exit()
	{
		base.StartCoroutine(ColGlobal.Col_Global.onForceExit());
	}
}
