// Stand-in for NGUI's UIInput: a text field; keeps the typed value, shows it on its label and whether it has the keyboard.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	string text = "";
	public string value
	{
		get { return text; }
		set { text = value; if (label != null) label.text = value; }
	}
	public bool isSelected;
}
