/*
 * Plays a camera intro: once the parent's "Take 001" clip passes 3.4 seconds it is stopped, and
 * this object is tweened locally toward (0, -200, 8) over 3 seconds.
 */
using UnityEngine;
using System.Collections;

public class CamHit : MonoBehaviour 
{
	private Animation		m_camAnimation;

	void Awake()
	{
		m_camAnimation = transform.parent.GetComponent<Animation>();
	}
	
	void OnTriggerEnter(Collider other) 
	{
		if( other.tag == "HitWall" )
		{
			if( null != ColGlobal.Col_Global)
			{
				ColGlobal.Col_Global.setHitWallAlpha();
				if( null != this.GetComponent<SphereCollider>())
				{
					// Destroying the sphere collider means later HitWall contacts through it won't
					// repeat the alpha call.
					GameObject.Destroy(this.GetComponent<SphereCollider>());
				}
			}
		}
	}

	void Update() 
	{
		if( null != m_camAnimation && m_camAnimation.IsPlaying("Take 001") )
		{
			if(m_camAnimation["Take 001"].time >= 3.4f)
			{
				m_camAnimation.Stop("Take 001");

				StartZoomIn();
			}
		}
	}

	void StartZoomIn()
	{
		Hashtable args = new Hashtable();
		args.Add("position", new Vector3(0, -200f, 8f));
		args.Add("time", 3.0f);
		args.Add("islocal", true);
		
		iTween.MoveTo(this.gameObject, args);
	}
}
