/*
 * Holds a replay type for other code to read; it has no behaviour.
 */
using UnityEngine;

public class ReplayData : MonoBehaviour 
{
	public REPLAY_TYPE replayType;
}
