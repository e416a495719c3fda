/*
 * Hides its game object 1.5 seconds after each enable: OnEnable starts a coroutine that waits,
 * then deactivates it.
 */
using UnityEngine;
using System.Collections;

public class ActiveObject : MonoBehaviour {

    void OnEnable()
    {
        StartCoroutine(DelayActive());
    }

	// Update is called once per frame
	void Update () {
		
	}
    IEnumerator DelayActive()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }
}
