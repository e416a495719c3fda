/*
 * A reusable popup button: setBtn sets its label and the object and method its UIButtonMessage
 * calls, then shows the button.
 */
using UnityEngine;

public class MsgBoxBtn : MonoBehaviour {

    public UIButtonMessage btn;
    public UILabel btnLabel;

    public void setBtn(string strLabel, GameObject target, string functionName)
    {
        btnLabel.text = strLabel;
        btn.target = target;
        btn.functionName = functionName;
        
        gameObject.SetActive(true);
    }
	
	public void SetActive(bool b)
	{
		gameObject.SetActive(b);
	}
}
