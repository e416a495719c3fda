/*
 * A CreatureDun whose Start override only stores its own GameObject.
 */
using UnityEngine;

public class DungeonTrapCTR : CreatureDun {
	public SkillData SkillD;
	private GameObject Main;
	public GameObject EFF_DontMove;

	protected override void Start()
	{
		Main = this.gameObject;
	}
}
