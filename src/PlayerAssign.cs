using UnityEngine;
using System.Collections.Generic;

public class PlayerAssign : MonoBehaviour 
{	
	public List<SkillRoutine> SK1_ROUTINE_DATA; //일단 원거리 타입만 처리하도록 한다. 근거리 타입처리가 필요하다면, MapLogic 테이블 확장을 통해 구현해야한다.
	public List<SkillRoutine> SK2_ROUTINE_DATA; //일단 원거리 타입만 처리하도록 한다. 근거리 타입처리가 필요하다면, MapLogic 테이블 확장을 통해 구현해야한다.
	public List<SkillRoutine> SK3_ROUTINE_DATA; //일단 원거리 타입만 처리하도록 한다. 근거리 타입처리가 필요하다면, MapLogic 테이블 확장을 통해 구현해야한다.

	public List<float> list_SocialDamageTimeDiff;
	
	/// <summary>
	/// Fills the player's routine tables for the two normal skills and the combo skill from the
	/// inspector lists. A null player is ignored.
	/// </summary>
	public void initSkillRoutine(int in_job, Player in_player)
	{
		if (in_player == null)
			return;
		
		in_player.init_dicPlayerSR(Define.SKILL_TYPE.SK_1, in_job, SK1_ROUTINE_DATA);
		
		in_player.init_dicPlayerSR(Define.SKILL_TYPE.SK_2, in_job, SK2_ROUTINE_DATA);
		
		// The third list goes to SK_COMBO, so SK3 here means the combo skill slot.
		in_player.init_dicPlayerSR(Define.SKILL_TYPE.SK_COMBO, in_job, SK3_ROUTINE_DATA);
	}
	
	/// <summary>
	/// A null routine is ignored; otherwise it gets the inspector time gaps.
	/// </summary>
	public void init_SocialDamageRoutine(DamageRoutine in_dmgRoutine)
	{
		if (in_dmgRoutine == null)
			return;
		
		in_dmgRoutine.initDamageRoutine(list_SocialDamageTimeDiff);
	}
}
