/*
 * Straight-line projectile that moves forward from its spawn point at speed and is removed after
 * 200 units or when it hits an enemy creature. Start records the origin and refreshes child
 * shaders, Update moves it, and OnTriggerEnter runs either a skill or a hit roll, like Arc but
 * sending damage through ThrowProc.
 */
using UnityEngine;

public class Throw : ProjecttileBase 
{
	public float speed = 100.0f;
	private Vector3 start;

	public string ThrowTag;
	/// <summary>
	/// Set to 0.2 by a skill hit, which stops movement while the object waits to be destroyed.
	/// </summary>
	private float DestroyDelayTime = 0.0f;
	
	void Awake() 
	{
		if ( collider.isTrigger == false )
		{
			collider.isTrigger = true;
		}
	}
	
	void Start() 
	{
		start = transform.position;
		Main = gameObject;
		
        for(int w=0; w<Main.transform.childCount; w++)
        {
            if(Main.transform.GetChild(w).renderer != null)
            {
                Main.transform.GetChild(w).renderer.material.shader = Shader.Find(Main.transform.GetChild(w).renderer.material.shader.name);
            }
            for(int e=0; e<Main.transform.GetChild(w).transform.childCount; e++)
            {
                if(Main.transform.GetChild(w).transform.GetChild(e).renderer != null)
                {
                    Main.transform.GetChild(w).transform.GetChild(e).renderer.material.shader = Shader.Find(Main.transform.GetChild(w).transform.GetChild(e).renderer.material.shader.name);
                }
            }
        }
	}
	
	void Update() 
	{
		// Distance is measured from the spawn point; at the default speed of 100, 200 units take
		// about two seconds.
		if ( 200.0f <= Vector3.Distance(transform.position, start) )
		{
			Destroy(Main);
			Main = null;
			
			return;
		}
		
		// Once a skill hit sets the delay, the projectile stops on the target until destroyed.
		if ( DestroyDelayTime == 0 ) 
		{
			transform.Translate(Vector3.forward * Time.deltaTime * speed);
		}
		
	}
    
    /// <summary>
    /// Expects a Skill component on this projectile, gives it the hit object and the stored
    /// skillPlay, and starts its first effect.
    /// </summary>
    private void UseSkill(GameObject Obj)
    {
        Skill skill = gameObject.GetComponent<Skill>();
        skill.Target = Obj;
        skill.setSkillPlay(skillPlay);
        skill.SkillStart(skill.SKData, SkillData.SK_EFF_NUM.SK1);
    }
	
	void OnTriggerEnter(Collider other) 
	{
		// delegate
		DelegateMakeEffect_pos makeE = new DelegateMakeEffect_pos( in_pos => 
      		{GameObject obj = null; makeEffect(ref obj, Explosion, in_pos, other.transform.rotation);});	
		
		// With no agent or no collider, nothing happens and the projectile keeps flying.
		if ( agent == null
          || other == null )
		{
			return;
		}	
		
		CreatureBase att_object = agent.transform.gameObject.GetComponent<CreatureBase>();	
		CreatureBase targetCRT 	= other.gameObject.GetComponent<CreatureBase>();
		
		if ( att_object == null
          || targetCRT == null)
		{
			return;
		}
		
		// A non-enemy creature is passed through without effect.
		if ( targetCRT.isEnemyTeam(ThrowTag) )		// 공격대상이 적 팀.
		{
			if ( SKILL ) 
			{
				targetCRT.makeTargetEffect(skillPlay);
				
				UseSkill(other.gameObject);
				
				DestroyDelayTime = 0.2f;
			}
			else 
			{
				// A miss shows the miss marker and deals no damage, but the projectile is still
				// destroyed below.
				bool isMiss = InGameFunc.isMiss(att_object, targetCRT);
				if ( !isMiss )					// 안 빗겨나감
				{
					makeE.Invoke(targetCRT.get_effPos(Define.EffPos.HIT_DUMMY));

                    if(att_object.get_SkillData(Define.SKILL_TYPE.SK_P) != null)
                    {
                        att_object.AttPassive();
                    }
                    
					targetCRT.ThrowProc(ThrowATTRan, ThrowATT, att_object); 
				}
				else
				{
					targetCRT.makeMiss();
				}
			}
			
			// Destroys with no delay for normal hits and misses, and after 0.2 s for skill hits.
			Destroy(Main, DestroyDelayTime);
			Main = null;
		}
	}
}
