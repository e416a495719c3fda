using UnityEngine;

/// <summary>
/// The boss stage's camera work, made from the table's prefab: the opening animation with its
/// camera and the closing animation. Both stay hidden until the dungeon plays them.
/// </summary>
public class BossCamDirection
{
	public GameObject startAni;
	public Camera startAniCamera;
	public GameObject endAni;

	GameObject m_root;

	public bool isCreated
	{
		get { return m_root != null; }
	}

	public BossCamDirection(string in_prefabName)
	{
		GameObject org = InGameFunc.loadData(in_prefabName);
		if (org == null)
		{
			return;
		}
		m_root = Object.Instantiate(org) as GameObject;

		startAni = findChild("StartAni");
		endAni = findChild("EndAni");
		if (startAni != null)
		{
			startAniCamera = startAni.GetComponentInChildren<Camera>();
			startAni.SetActive(false);
		}
		if (endAni != null)
		{
			endAni.SetActive(false);
		}
	}

	GameObject findChild(string in_name)
	{
		Transform child = m_root.transform.FindChild(in_name);
		return (child != null) ? child.gameObject : null;
	}
}
