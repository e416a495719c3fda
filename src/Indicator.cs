using UnityEngine;

/// <summary>
/// 스킬 강화창 인디케이터 이미지를 관리하는 클래스
/// </summary>
public class Indicator : MonoBehaviour {
	private const float ROT_DELAY = 0.1f;
	/// <summary>
	/// Each step turns the indicator -45 degrees, so a full turn takes 8 steps, about 0.8 s.
	/// </summary>
	private const float ROT_AGREE = -45f;

	private Transform m_transform;
	private float m_lastRotTime;

	private void Awake () 
	{
		Init();
	}
	
	private void Init () 
	{
		m_transform 	= transform;
		
		m_lastRotTime	= 0f;
	}
	
	/// <summary>
	/// Runs on the physics tick but times steps with real time, so the spin ignores Time.timeScale.
	/// </summary>
	void FixedUpdate () 
	{
		RotateIndicator();
	}
	
	/*================================================
	 *	인디케이터를 돌려주는 함수. Update에서 호출할 것.
	 *================================================*/	
	private void RotateIndicator () 
	{
		if(m_transform.gameObject.activeSelf)
		{
			// m_lastRotTime이 0일땐 시간을 초기화 해준다.
			if(m_lastRotTime.Equals(0f))
			{
				m_lastRotTime = Time.realtimeSinceStartup;
			}
			
			// 인디케이터 돌리는 로직
			if(Time.realtimeSinceStartup - m_lastRotTime >= ROT_DELAY)
			{
				Vector3 rotVal = m_transform.rotation.eulerAngles + new Vector3(0, 0, ROT_AGREE);
				m_transform.rotation = Quaternion.Euler(rotVal);
				m_lastRotTime = Time.realtimeSinceStartup;
			}
		}
	}
}
