/*
 * Flies a projectile along a curved path from the start transform to the target in one second and
 * then removes it. On a trigger hit against an enemy creature it either runs a skill or rolls a
 * normal hit. Start fixes the arc's pivot and two offset vectors. Update slerps between those
 * vectors. OnTriggerEnter picks the outcome and destroys the object held in Main.
 */
using UnityEngine;

public class Arc : ProjecttileBase 
{
	/// <summary>
	/// Distance by which the arc's pivot is lowered below the start–target midpoint, which makes
	/// the slerped path bow upward.
	/// </summary>
	float height = 1.0f;
	
	public Transform start;
	public Transform Target;
	
	Vector3 rise;
	Vector3 set;
	Vector3 center;
	float S_Time;
	
	public string ThrowTag;
	
	void Awake() 
	{
		// Forces trigger mode so contacts arrive through OnTriggerEnter rather than as physical
		// collisions.
		if ( collider.isTrigger == false )
		{
			collider.isTrigger = true;
		}
	}
	
	void Start() 
	{
		Main = gameObject;
		// Re-assigns each renderer's shader by looking it up by its own name, for direct children
		// and grandchildren only.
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
		
		S_Time = Time.time;
		
		// Example: start (0,0,0) and target (4,0,0) give center (2,-1,0), rise (-2,1,0) and set
		// (2,1,0), so the slerped points plus center lie above the straight line.
		center = (start.position + Target.position) * 0.5f;
		center.y -= height;
		rise = start.position - center;
		set = Target.position - center;
	}
	
	void Update() 
	{
		// The factor is seconds since Start, so the flight takes one second whatever the distance;
		// Slerp clamps it at 1 and the object rests on the target until removed.
		transform.position = Vector3.Slerp(rise, set, (Time.time-S_Time));
		transform.position += center;
		
		if ( (Time.time - S_Time) > 1.0f )
		{
			Destroy(Main);
			Main = null;
		}
	}
	
	void OnTriggerEnter(Collider other) 
	{
		// Builds the explosion effect at a given position, rotated like the collider that was hit.
		DelegateMakeEffect_pos makeE = new DelegateMakeEffect_pos(in_pos => {GameObject obj = null; makeEffect(ref obj ,Explosion, in_pos, other.transform.rotation);});	// 이펙트 만듬.
		if ( agent != null && other != null )
		{
			float destroyDelayTime = 0.0f;
			
			CreatureBase att_object = agent.GetComponent<CreatureBase>();
			CreatureBase def_object 	= other.gameObject.GetComponent<CreatureBase>();
			
			if ( att_object == null
               || def_object == null)
			{
				return;
			}
			
			// Creatures that are not enemies relative to ThrowTag are ignored, and the projectile
			// keeps flying.
			if ( def_object.isEnemyTeam(ThrowTag) )
			{
				if ( SKILL )
				{
					def_object.makeTargetEffect(skillPlay);
                    SkillActive(other.gameObject);
                    // A skill hit keeps the object alive 0.2 s longer; a normal hit or a miss
                    // destroys it at once.
                    destroyDelayTime = 0.2f;
				}
				else
				{
					bool isMiss = InGameFunc.isMiss(att_object, def_object);
					
                    if ( isMiss == false )
                    {
						makeE.Invoke(def_object.get_effPos(Define.EffPos.HIT_DUMMY));
						
						if ( att_object.get_SkillData(Define.SKILL_TYPE.SK_P) != null )
						{
							att_object.AttPassive();
						}
						
						def_object.ArcProc(ThrowATTRan, ThrowATT, att_object);
					}
                    else
                    {
						def_object.makeMiss();
                    }
				}
				
				Destroy(Main, destroyDelayTime);
				Main = null;
			}
		}
	}
    
    /// <summary>
    /// Expects a Skill component on this projectile, gives it the hit object and the stored
    /// skillPlay, and starts its first effect.
    /// </summary>
    private void SkillActive(GameObject in_target)
    {
        Skill skill = gameObject.GetComponent<Skill>();
        skill.Target = in_target;
        skill.setSkillPlay(skillPlay);
        skill.SkillStart(skill.SKData, SkillData.SK_EFF_NUM.SK1);
    }
	
}
