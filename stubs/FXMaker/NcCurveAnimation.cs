// Stands in for the FXMaker effect asset's NcCurveAnimation: holds the curve's delay and duration that the effect plays for.
using UnityEngine;

public class NcCurveAnimation : MonoBehaviour
{
	public float m_fDelayTime;
	public float m_fDurationTime;
}
