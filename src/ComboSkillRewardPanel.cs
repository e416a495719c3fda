/*
 * Shows one combo skill entry in a panel: set fills the item for an index and shows the panel, and
 * Close hides it.
 */
using UnityEngine;

public class ComboSkillRewardPanel : MonoBehaviour {

	public SkillBookItemBehavior item;
	public GameObject panel;
	public void set( int idx )
	{
		GameUtils.GameDebug.Log( "ComboSkillRewardPanel.set:"+ idx );
		item.setData( idx );
		panel.gameObject.SetActive(true);
	}

	private void OnClickClose()
	{
		Close();
	}

	public void Close()
	{
		panel.gameObject.SetActive(false);

	}
}
