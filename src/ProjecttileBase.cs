/*
 * Shared state for projectiles: the damage values handed to the target on a hit, the explosion
 * prefab, the attacking agent, the object to destroy (Main), and whether a hit runs a skill
 * through skillPlay.
 */
using UnityEngine;

public class ProjecttileBase : EffectMaker 
{
	public int 			ThrowATTRan;
	public int 			ThrowATT;
	
	public GameObject	Explosion;
	
	public GameObject	agent		= null;
	protected GameObject	Main;

    public bool SKILL = false;
    private SkillPlay m_skillPlay = null;
    
    // Property ------------------------------------------------------------------
    public SkillPlay skillPlay
    {
        get
        {
            return m_skillPlay;
        }
        set
        {
            m_skillPlay = value;
        }
    }
}
