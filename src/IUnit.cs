using System.Collections;
using UnityEngine;

/// <summary>
/// One step of a bot: Arrange sets the form it sends, Act sends it and checks the answer.
/// </summary>
public interface IUnit
{
	void Arrange(WWWForm in_form);
	IEnumerator Act();
}
