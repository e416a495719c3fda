// Stand-in for NGUI's NGUITools: helpers that add, show and hide objects in the tree.
using UnityEngine;

static public class NGUITools
{
	/// <summary>A copy of prefab under parent, at the parent's origin, on the parent's layer.</summary>
	static public GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		go.name = prefab.name;
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	static public void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	/// <summary>Whether go exists and is active with all its parents.</summary>
	static public bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}
}
