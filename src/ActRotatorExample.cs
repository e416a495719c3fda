/*
 * Spins this object about the Y axis at a frame-rate-independent speed.
 */
using UnityEngine;

public class ActRotatorExample : MonoBehaviour {
    [Range(1F, 100)]
    public float speed = 5F;
	
	void Update () {
        transform.Rotate(0, speed * Time.deltaTime, 0);
    }
}
