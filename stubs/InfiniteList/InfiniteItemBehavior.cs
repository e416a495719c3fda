// Stands in for the NGUI infinite list asset's row: knows its list and the data entry it shows.
using UnityEngine;

public class InfiniteItemBehavior : MonoBehaviour
{
	public InfiniteListPopulator listPopulator;
	public int itemDataIndex;
}
