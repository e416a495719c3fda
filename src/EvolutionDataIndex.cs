/*
 * Holds a long data index on a GameObject, as both a public field and a property.
 */
using UnityEngine;

public class EvolutionDataIndex : MonoBehaviour 
{
    public long _evolutiondataIndex = 0;

    public long evolutiondataIndex
    {
        get
        {
            return _evolutiondataIndex;
        }
        set
        {
            _evolutiondataIndex = value;
        }
    }
}
