/*
 * Area attack placed under its owner that damages enemy creatures entering its trigger and spawns
 * a hit effect, then disables itself once the owner stops playing the animation named in AniNum.
 */
using UnityEngine;

public class RangeATT : EffectMaker 
{	
	public int AP;	
	
	public string 	RangeTag;	
	
	public string AniNum;	
	
	public GameObject agent;
	public GameObject Explosion;
	
	void OnEnable() 
	{
		// On every activation, resets the owner to the parent and the watched animation to "AK2",
		// replacing any inspector values.
		agent = transform.parent.gameObject;
		AniNum = "AK2";
	}
	
	void Update() 
	{
		// Once the clip ends, both the script and the object are turned off, so no later trigger
		// entries are handled.
		if ( agent.animation.IsPlaying(AniNum) == false )
		{
			enabled = false;
			gameObject.SetActive(false);
		}
	}
	
	void OnTriggerEnter(Collider other) 
	{		
		if ( enabled == true )
		{
			if ( other == null )
			{
				return;
			}
			
			CreatureBase otherCRT = other.gameObject.GetComponent<CreatureBase>();
			
			if ( otherCRT == null )
			{
				return;
			}
			
			DelegateMakeEffect makeE = new DelegateMakeEffect( ()=>{
				GameObject obj = null; 
				makeEffect(ref obj ,Explosion, 
					otherCRT.get_effPos(Define.EffPos.HIT_DUMMY), 
					other.transform.rotation);});							// 이펙트 만듬.
			
			// Damage is applied once per trigger entry, so a creature that stays inside is not hit
			// again.
			if ( otherCRT.isEnemyTeam(RangeTag) )
			{
				makeE.Invoke();
				otherCRT.rangeAtt_damage(AP,
                    agent.GetComponent<CreatureBase>());
			}
		}
		
	}
	
}
