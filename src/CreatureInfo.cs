using UnityEngine;

/// <summary>
/// The widgets of one creature cell of the creature inventory grid, found once so the sorts can
/// refill them.
/// </summary>
public class CreatureInfo
{
	public GameObject Obj;
	public UILabel Lv;
	public UISprite Icon;
	public UISprite Rank;
	public UISprite Ribon;
	public UILabel Strengthen;
	public UILabel Name;
	public UISprite Max;
}
