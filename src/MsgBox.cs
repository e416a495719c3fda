/*
 * Shows a single shared modal message box. Awake registers the live component as the static
 * instance that the static show and closePopup calls forward to, and OnDestroy clears it. _show
 * fills the title and message and arms the buttons through MsgBoxBtn, so a click sends the given
 * function name to the given object.
 */
using UnityEngine;
using SmartLocalization;

public class MsgBox : MonoBehaviour {

    /// <summary>
    /// Refreshed from the localization table whenever the language changes.
    /// </summary>
    public static string LABEL;
    /// <summary>
    /// The one-button overload points its confirm button at this component with this name, so a
    /// click runs close.
    /// </summary>
    public static readonly string FUNC_NAME = "close";
    public static MsgBox instance;

    public GameObject box;

    public UILabel lbTitle;
    public UILabel lbMsg;

    public MsgBoxBtn btnConfirm;
    public MsgBoxBtn btnYES;
    public MsgBoxBtn btnNO;
    
    void Awake()
    {
        instance = this;
        LanguageManager.Instance.OnChangeLanguage += OnChangeLanguage;
    }
	
	void OnChangeLanguage(LanguageManager thisLanguageManager)
	{
		LABEL = LanguageManager.Instance.GetTextValue("code.83");
	}
	
	void OnDestroy()
	{
		instance = null;
	}


    public static void show( string strMsg, BtnType type, string strYES, GameObject fnTargetYES, string fnNameYES, string strNO = "", GameObject fnTargetNO = null, string fnNameNO = "", string strTitle = "null")
    {
        if (instance != null)
        {
            instance._show(strMsg, type, strYES, fnTargetYES, fnNameYES, strNO, fnTargetNO, fnNameNO, strTitle);
        }
        else
        {
            GameUtils.GameDebug.Log("MsgBox instance null");
        }
    }

    public static void showBugMsg(string url, int code)
    {
        // The title is passed as the "null" string, so _show substitutes the localized default
        // title.
        show(ResponseCode.getMessage(code), "null");
    }

    public static void show( string strMsg, string strTitle = "null")
    {
        if (instance != null)
        {
            instance._show(strMsg, BtnType.OneBTN, LanguageManager.Instance.GetTextValue("code.79"), instance.gameObject, FUNC_NAME, string.Empty, null, string.Empty, strTitle);
        }
        else
        {
            GameUtils.GameDebug.Log("MsgBox instance null");
        }
    }

	void _show(string strMsg, BtnType type, string strYES, GameObject fnTargetYES, string fnNameYES, string strNO, GameObject fnTargetNO, string fnNameNO, string strTitle )
    {
		// The literal string "null", not a null reference, selects the localized default title.
		if(strTitle == "null") strTitle = LanguageManager.Instance.GetTextValue("code.84");
		
		lbMsg.text = strMsg;
        lbTitle.text = strTitle;

        switch (type)
        {
		case BtnType.OneBTN:
			btnYES.SetActive(false);
	        btnNO.SetActive(false);
	        btnConfirm.setBtn(strYES, fnTargetYES, fnNameYES);
			break;
        case BtnType.TwoBTN:
	        btnConfirm.gameObject.SetActive(false);
	        btnNO.setBtn(strNO, fnTargetNO, fnNameNO);
	        btnYES.setBtn(strYES, fnTargetYES, fnNameYES);
	        break;
        // Unknown button types fall through together with None and hide all three buttons.
        default:
        case BtnType.None:
			btnYES.SetActive(false);
	        btnNO.SetActive(false);
	        btnConfirm.SetActive(false);
	        break;
        }
        
        box.gameObject.SetActive(true);
    }

    public static void closePopup()
    {
        // Closing is skipped while the block panel is active, and that case also falls to the log
        // line.
        if (instance != null && !BlockPannel.instance.panel.gameObject.activeSelf)
        {
			instance.close();
        }
        else
        {
            GameUtils.GameDebug.Log("MsgBox instance null");
        }
    }

    void close()
    {
        // A non-zero completed-quest index raises EventQuest.b_nearQuest as the box closes.
        if (EventQuest._CompleteQuestData.QM_Index != 0)
        {
            EventQuest.b_nearQuest = true;
        }
            
        box.gameObject.SetActive(false);
    }	
}
