/*
 * Component that stores a creature position as one byte behind a plain get/set property.
 */
using UnityEngine;
using SimpleJSON;
using SmartLocalization;

public class CreaturePosition : MonoBehaviour {

	public byte _crePosition;

	public byte crePosition{
		set{
			_crePosition = value;
		}
		get{
			return _crePosition;
		}
	}
}
