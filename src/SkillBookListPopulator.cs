/*
 * Fills each recycled row by passing its data index to SkillBookItemBehavior.setData.
 */
using UnityEngine;

public class SkillBookListPopulator : InfiniteListPopulator {

	public override void PopulateListItemWithIndex(Transform item, int dataIndex)
	{
		item.GetComponent<SkillBookItemBehavior>().setData(dataIndex);
	}
}
