using UnityEngine;

/// <summary>
/// Shakes the camera it sits on around the position saved by saveORG_pos, then puts it back there.
/// </summary>
public class CameraShake : MonoBehaviour
{
	public float shakeAmount = 3.0f;
	public float shakeTime = 0.3f;

	private Vector3 m_orgPos;
	private float m_shakeLeft = 0.0f;

	public void saveORG_pos()
	{
		m_orgPos = transform.localPosition;
	}

	public void shakeOn()
	{
		m_shakeLeft = shakeTime;
	}

	void LateUpdate()
	{
		if (m_shakeLeft <= 0.0f)
			return;

		m_shakeLeft -= Time.deltaTime;
		if (m_shakeLeft > 0.0f)
		{
			transform.localPosition = m_orgPos + new Vector3(Random.Range(-shakeAmount, shakeAmount),
				Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount));
		}
		else
		{
			transform.localPosition = m_orgPos;
		}
	}
}
