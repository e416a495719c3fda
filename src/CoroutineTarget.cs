/*
 * Exposes its GameObject, kept across scene loads, via get, which logs and returns null before
 * Start.
 */
using UnityEngine;

public class CoroutineTarget : MonoBehaviour {
	private static GameObject target;

	void Start () {
		DontDestroyOnLoad(gameObject);
		target = gameObject;
	}
	
	public static GameObject get () {
		if (target == null) {
			Debug.LogError("target을 찾지 못함");
			return null;
		}
		return target;
	}
}
