// Stand-in for NGUI's UITexture: a widget showing one texture; keeps mainTexture.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
