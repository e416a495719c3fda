/*
 * Sets the layer of a GameObject and, by recursion, of every descendant; the string overload turns
 * a layer name into its number first.
 */
using UnityEngine;

public class LayerManager
{
	public LayerManager()
	{
	}

	public static void ChangeLayers(GameObject go, string name)
	{
		LayerManager.ChangeLayers(go, LayerMask.NameToLayer(name));
	}

	public static void ChangeLayers(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform transforms in go.transform)
		{
			LayerManager.ChangeLayers(transforms.gameObject, layer);
		}
	}
}
