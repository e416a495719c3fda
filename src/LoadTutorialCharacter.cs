/*
 * Spawns one of two tutorial companions. The job is picked from the player's current job and from
 * this spawner's side, left or right. It reuses LoadCharacter.createChar but spawns at this
 * object's own transform, registers itself with NewTutorialManger by side, and enables the Player
 * script. destoryChar stops the agent, disables Player, and destroys the character after
 * destoryTime seconds.
 */
using UnityEngine;
using System.Collections;

public class LoadTutorialCharacter : LoadCharacter
{
	[SerializeField]
	public LoadCharPosition CharicterPosition;

	private GameObject pObj;

	public float destoryTime = 0.5f;

	/// <summary>
	/// The base slot table is never built here, and the getLoadPos override never reads it.
	/// </summary>
	void Awake()
	{
		GameUtils.GameDebug.Log("LoadTutorialCharacter", this);

		makePlayer();
		init();
	}

	public override void makePlayer()
	{
		Define.JobClass[] job = new Define.JobClass[2];

		CharJobData charJobData = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();

		// Each case lists the two jobs other than the player's own. For example, JobIndex 2 gives
		// entry 0 Warr and entry 1 Mage. Any other JobIndex leaves both entries at the enum's
		// default value.
		switch (charJobData.JobIndex)
		{
			case 1:
				job[0] = Define.JobClass.Hunt;
				job[1] = Define.JobClass.Mage;
				break;
			case 2:
				job[0] = Define.JobClass.Warr;
				job[1] = Define.JobClass.Mage;
				break;
			case 3:
				job[0] = Define.JobClass.Warr;
				job[1] = Define.JobClass.Hunt;
				break;
		}

		// The side is cast to int to pick an array entry. The grade keeps its default of 0.
		pObj = createChar((int)job[(int)CharicterPosition]);

		if( pObj == null )
			return;

		switch( CharicterPosition )
		{
			case LoadCharPosition.left:
				NewTutorialManger.charLeft = this;
				break;

			case LoadCharPosition.right:
				NewTutorialManger.charRight = this;
				break;
		}
	}

	protected override Transform getLoadPos()
	{
		return transform;
	}

	private void init()
	{
		Destroy( pObj.GetComponent<PVPPlayer>() );
		pObj.GetComponent<Player>().enabled = true;
		pObj.GetComponent<UIPanel>().enabled = false;
	}

	public void destoryChar()
	{
		// The agent's destination is set to its current position before it is disabled, so it
		// stays where it is.
		pObj.GetComponent<NavMeshAgent>().SetDestination(pObj.transform.position);
		pObj.GetComponent<NavMeshAgent>().enabled = false;
		StartCoroutine(co_destoryChar());
	}

	private IEnumerator co_destoryChar()
	{
		pObj.GetComponent<Player>().enabled = false;
		yield return new WaitForSeconds( destoryTime );
		
		Destroy(pObj);
	}
	
}
