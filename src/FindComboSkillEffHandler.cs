/*
 * Passes OnFinishShowFindSkill on to the ComboSkillManager singleton.
 */
using UnityEngine;

public class FindComboSkillEffHandler : MonoBehaviour 
{
	public void OnFinishShowFindSkill()
	{
		ComboSkillManager.Instance.OnFinishShowFindSkill();
	}
}
