/*
 * Makes a character wander on the NavMesh. On reaching its destination it plays an idle clip for
 * two seconds, then picks a random offset and walks there. Start chooses the clip names based on
 * which clips exist. Start also disables the agent, and each LateUpdate re-enables it at the end,
 * so the movement logic first runs on the next frame.
 */
using UnityEngine;
using System.Collections;

public class PoPoAI : MonoBehaviour
{
	public Global Global;
	
    NavMeshAgent navMeshAgent;

    bool TargetMove;
    bool Waiting;

    string Ani;
    string Motion = "09";

    ulong Help_DataIndex;
    ulong Help_Accept_DataIndex;


    // Use this for initialization
    void Start()
    {
        navMeshAgent = gameObject.GetComponent<NavMeshAgent>();
        gameObject.GetComponent<NavMeshAgent>().enabled = false;

        // 네비게이션 애니메이션 : 09
        if (navMeshAgent.animation.GetClip("08") == null)
        {
            // Falls back to clip 02 when 08 is missing, and below to 01 when 09 is missing.
            this.Ani = "02";
        }
        else
        {
            this.Ani = "08";
        }

        if (navMeshAgent.animation.GetClip("09") == null)
        {
            Motion = "01";
        }
        else
        {
            Motion = "09";
        }
		
		//--------------
		Global = GameObject.Find("Global").GetComponent<Global>();
    }

    void OnEnable()
    {
        // Coroutines stop when the object is disabled, so resetting this lets a new delay start
        // after re-enabling.
        Waiting = false;
    }

    // Update is called once per frame
    void Update()
    {
    }

    void LateUpdate()
    {
        // 네비게이션 이동 중 
        if (gameObject.GetComponent<NavMeshAgent>().enabled == true)
        {
            if (TargetMove == true)
            {
                // Integer Range excludes the maximum, giving -200 to 199.
                int x = UnityEngine.Random.Range(-200, 200);
                int z = UnityEngine.Random.Range(-200, 200);

                this.RandomSimple(x, z);
            }
            if (navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance)
            {
                // Starts one delay coroutine per stop; it sets TargetMove after two seconds.
                if (!Waiting && !TargetMove)
                {
                    Waiting = true;
                    StartCoroutine(DelayTime());
                }
            }
            else
            {
                // While still travelling, the move flag is cleared and the walk clip keeps
                // playing.
                this.TargetMove = false;
                navMeshAgent.animation.CrossFade(Ani);
            }
        }

        gameObject.GetComponent<NavMeshAgent>().enabled = true;
    }

    void RandomSimple(int rx, int rz)
    {
        // Both offsets must be beyond 50 in magnitude. For example, (120, -80) moves, while (30,
        // 150) is skipped and TargetMove stays set, so the next LateUpdate tries again.
        if ((rx < -50 || rx > 50) && (rz < -50 || rz > 50))
        {
            navMeshAgent.animation.CrossFade(Ani);
            navMeshAgent.destination = navMeshAgent.transform.position + new Vector3(rx, 0, rz);
        }
    }

    IEnumerator DelayTime()
    {
        navMeshAgent.animation.CrossFade(Motion);  // 기본
        yield return new WaitForSeconds(2.0f);
        this.TargetMove = true;
        this.Waiting = false;
    }
}
