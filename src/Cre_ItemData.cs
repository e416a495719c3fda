/*
 * Component that stores an item index and a strengthen level as public shorts, with properties
 * that read and write those same fields.
 */
using UnityEngine;
using SmartLocalization;

public class Cre_ItemData : MonoBehaviour {

	public short _ItemIndex;
	public short _ItemStrengthen;	
	void Start () {
	
	}

	public short ItemIndex{
		set{
			_ItemIndex = value;
		}
		get{
			return _ItemIndex;
		}
	}

	public short ItemStrengthen{
		set{
			_ItemStrengthen = value;
		}
		get{
			return _ItemStrengthen;
		}
	}

}
