/*
 * Component that holds one integer status behind a pass-through property.
 */
using UnityEngine;
using SmartLocalization;

public class Cre_Status : MonoBehaviour {

	public int _status;

	public int status{
		set{
			_status = value;
		}
		get{
			return _status;
		}

	}
}
