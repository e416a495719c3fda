// Stand-in for NGUI's UIInput: a text field; keeps the typed value and whether it has the keyboard.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string value = "";
	public bool isSelected;
}
