/*
 * Holds two hot-time slots, each made of a type value plus next start and end times stored as
 * floats. Plain get and set properties expose these values, with no checks.
 */
using UnityEngine;
using SimpleJSON;
using GameUtils;

public class HotTimeData {

	private int m_HotTime_Type1;
	private float m_nextFirstHotTime;
	private float m_nextFirstEndTime;

	private int m_HotTime_Type2;
	private float m_nextSecondHotTime;
	private float m_nextSecondEndTime;

	public HotTimeData() { }

	public int HOTTIME_TYPE1 { 
		get { return m_HotTime_Type1; }
		set { m_HotTime_Type1 = value; }
	}
	public float NextFirstHotTime {
		get { return m_nextFirstHotTime; }
		set { m_nextFirstHotTime = value; }
	}
	public float NextFirstEndTime {
		get { return m_nextFirstEndTime; }
		set { m_nextFirstEndTime = value; }
	}
	public int HOTTIME_TYPE2 {
		get {return m_HotTime_Type2; }
		set {m_HotTime_Type2 = value;}
	}
	public float NextSecondHotTime {
		get { return m_nextSecondHotTime; }
		set { m_nextSecondHotTime = value; }
	}
	public float NextSecondEndTime {
		get { return m_nextSecondEndTime; }
		set { m_nextSecondEndTime = value; }
	}

	/// <summary>
	/// Resets only the two type values; the start and end times keep whatever was set before.
	/// </summary>
	public void Init() {
		HOTTIME_TYPE1 = 0;
		HOTTIME_TYPE2 = 0;
	}
}
