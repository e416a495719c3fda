/*
 * When a Player-tagged collider enters, advances the tutorial and disables this trigger's
 * collider.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour {
	
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player"))
		{
			NewTutorialManger.instance.Next();
			
			if(collider.enabled)
			{
				collider.enabled = false;
			}
		}
	}
}
