/*
 * Each time this object is enabled, asks the EventPresent singleton to reposition its grid.
 */
using UnityEngine;

public class EnablePresent : MonoBehaviour {

	void OnEnable()
	{
		Singleton<EventPresent>.Instance.gridReposion(false);
	}
}
