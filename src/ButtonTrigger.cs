/*
 * On click, sends functionName to target with a two-element object array holding this button's
 * GameObject and param. It fires only once unless infinityTrigger is set or setTrigger(false)
 * re-arms it.
 */
using UnityEngine;

/// <summary>
/// Button Trigger functionality: Attach to a clickable button.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Trigger")]
public class ButtonTrigger : MonoBehaviour
{
	public GameObject target;
	public string functionName = "OnTriggerShot";
	public string param = string.Empty;
	public bool infinityTrigger = false;

	public enum Trigger
	{
		OnClick,
	}
	
	private Trigger trigger = Trigger.OnClick;

	private bool isTriggered = false;
	private bool mStarted;
	private bool mHighlighted = false;

    void Start() { mStarted = true; }
    void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }

	public void Send()
	{
		if(isTriggered && infinityTrigger == false)
			return;

		// A null target returns before isTriggered is set, so the trigger stays armed.
		if (target == null) return;

		object[] args = new object[2];
		args [0] = gameObject;
		args [1] = param;

		target.SendMessage(functionName, args, SendMessageOptions.DontRequireReceiver); 

		isTriggered = true;
	}

	public void setTrigger(bool b)
	{
		isTriggered = b;
	}
}
