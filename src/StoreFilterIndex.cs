/*
 * Component that holds an integer filter index, exposed as a public field and a matching property.
 */
using UnityEngine;

public class StoreFilterIndex : MonoBehaviour {

    public int _FilterIndex;
    public int FilterIndex
    {
        get { return _FilterIndex; }
        set { _FilterIndex = value; }
    }
}
