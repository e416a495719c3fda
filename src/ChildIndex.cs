/*
 * Carries an index plus strengthen and flag bytes; SetData overwrites all three, and each argument
 * defaults to zero.
 */
using UnityEngine;

public class ChildIndex : MonoBehaviour {
	public int index;
	public byte strengthen;
	public byte flag;

	public void SetData( int _index = 0 ,byte _strengthen =0,byte _flag =0 )
	{
			index = _index;
			strengthen = _strengthen;
			flag = _flag;
	}

}
