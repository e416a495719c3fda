// Stands in for the Echo outline asset's EchoGameObject: keeps an object's outline materials, colours and on/off state; nothing is drawn here.
using UnityEngine;

public class EchoGameObject : MonoBehaviour
{
	public Material outlineMaterial;
	public Material outlineOverlayMaterial;
	public bool outlineOn;

	/// <summary>Puts an outline on the object, with copies of the two materials so colours stay its own.</summary>
	public static EchoGameObject Add(GameObject go, bool outline, bool overlay, Material outlineMat, Material overlayMat)
	{
		EchoGameObject echo = go.AddComponent<EchoGameObject>();
		echo.outlineMaterial = outline && outlineMat != null ? new Material(outlineMat) : outlineMat;
		echo.outlineOverlayMaterial = overlay && overlayMat != null ? new Material(overlayMat) : overlayMat;
		return echo;
	}

	public void Outline(bool on)
	{
		outlineOn = on;
	}

	public void SetOutlineColor(Color color)
	{
		if (outlineMaterial != null)
			outlineMaterial.color = color;
	}

	public void SetOutlineOverlayColor(Color color)
	{
		if (outlineOverlayMaterial != null)
			outlineOverlayMaterial.color = color;
	}
}
