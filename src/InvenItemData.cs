/*
 * Stores an item index on a GameObject, read and written through ItemIndex.
 */
using UnityEngine;
public class InvenItemData : MonoBehaviour
{
    public int _ItemIndex;
    
    public int ItemIndex
    {
        set{ _ItemIndex = value;}
        get{ return _ItemIndex;}
    }
	
}
