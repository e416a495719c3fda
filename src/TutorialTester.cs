/*
 * Clears the cleared-tutorial list and reruns the tutorial check for the set value and type.
 */
using UnityEngine;

public class TutorialTester : MonoBehaviour {
	
	public TutorialType type;
	public int val;
	
	public void call()
	{
		NewTutorialManger.clearedIndexList.Clear();
		StartCoroutine(NewTutorialManger.co_checkTutorial((uint)val, type));
	}
}
