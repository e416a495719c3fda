// Stand-in for NGUI's UIPanel: the widget container that batches drawing; keeps alpha and the static flag.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public bool widgetsAreStatic;

	/// <summary>Rebuilds the panel's draw calls; nothing is drawn here.</summary>
	public void Refresh()
	{
	}
}
