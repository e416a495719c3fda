/*
 * Holds one integer on a game object, readable and writable both through the public _bestIndex
 * field and the bestIndex property that wraps it.
 */
using UnityEngine;

//------------------------------------------------------------------------------
// BestCreatureIndex 클래스 : 크리쳐 아이템 인덱스
//------------------------------------------------------------------------------
public class BestCreatureIndex : MonoBehaviour {

	public int    _bestIndex;

    public int bestIndex
    {
        get { return _bestIndex; }
        set { _bestIndex = value; }
    }
	
}
