/*
 * Shakes the main camera once, StartDelayTime seconds after Start, for about KeepTime seconds.
 * Each step adds a random offset and takes it away again 0.01 seconds later.
 */
using UnityEngine;
using System.Collections;

public class EffectCamera : MonoBehaviour {
	public float StartDelayTime;
	public float KeepTime = 1.0f;
	public int MinShakeValue = -5;
	public int MaxShakeValue = 6;
	// Use this for initialization
	void Start () {
		StartCoroutine(DelayShake());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	IEnumerator DelayShake()
	{
		yield return new WaitForSeconds(StartDelayTime);
		Shake();
	}
	void Shake()
	{
		StartCoroutine(ShakeCamera(Time.time));
	}
	IEnumerator ShakeCamera(float S_Time)
	{
		// Random.Range with ints excludes the maximum, so the defaults give offsets from -5 to 5
		// on each axis.
		int PosX = Random.Range(MinShakeValue, MaxShakeValue);
		int PosY = Random.Range(MinShakeValue, MaxShakeValue);
		int PosZ = Random.Range(MinShakeValue, MaxShakeValue);
		Camera.main.transform.position += new Vector3(PosX, PosY, PosZ);
		yield return new WaitForSeconds(0.01f);
		Camera.main.transform.position -= new Vector3(PosX,PosY,PosZ);
		if(Time.time - S_Time <= KeepTime)
		{
			// Each step starts the next one with the same start time, so the chain stops once more
			// than KeepTime has passed.
			StartCoroutine(ShakeCamera(S_Time));
		}
	}
}
