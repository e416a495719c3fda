// Stands in for the NGUI infinite list asset's populator: builds one row from the item prefab for each data entry.
using System.Collections;
using UnityEngine;

public class InfiniteListPopulator : MonoBehaviour
{
	public Transform itemPrefab;
	public Transform table;

	protected ArrayList dataList = new ArrayList();

	/// <summary>
	/// Replaces the rows under the table with one per entry of data, in order, and has each filled
	/// through PopulateListItemWithIndex.
	/// </summary>
	public void InitTableView(ArrayList data)
	{
		dataList = data;
		Transform parent = table != null ? table : transform;
		for (int i = parent.childCount - 1; i >= 0; i--)
			Destroy(parent.GetChild(i).gameObject);
		if (itemPrefab == null)
		{
			Debug.LogError("InfiniteListPopulator: no item prefab");
			return;
		}
		for (int i = 0; i < data.Count; i++)
		{
			Transform item = Instantiate(itemPrefab);
			item.parent = parent;
			item.name = "item" + i;
			InfiniteItemBehavior behavior = item.GetComponent<InfiniteItemBehavior>();
			if (behavior != null)
			{
				behavior.listPopulator = this;
				behavior.itemDataIndex = i;
			}
			PopulateListItemWithIndex(item, i);
		}
	}

	public virtual void PopulateListItemWithIndex(Transform item, int dataIndex)
	{
	}

	/// <summary>A row tells its list of a click; a list that answers clicks overrides this.</summary>
	public virtual void itemClicked(int itemDataIndex)
	{
	}

	/// <summary>A row tells its list of a press or release; a list that answers them overrides this.</summary>
	public virtual void itemIsPressed(int itemDataIndex, bool isDown)
	{
	}
}
