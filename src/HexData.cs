/*
 * Holds an int hex index on a GameObject, as a public field and a property.
 */
using UnityEngine;

public class HexData : MonoBehaviour 
{
    public int _HexIndex = 0;

    public int HexIndex
    {
        get
        {
            return _HexIndex;
        }
        set
        {
            _HexIndex = value;
        }
    }
}
