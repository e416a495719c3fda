// Stand-in for NGUI's UILabel: a text widget; keeps the text and its look (nothing is drawn).
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = Vector2.one;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
}
