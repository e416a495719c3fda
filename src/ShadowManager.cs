using UnityEngine;

//! @Shadow Effect Manager
public class ShadowManager : Singleton<ShadowManager> {
	private Material m_shadowMaterial;  // material of shadow
	// - Color
	private Vector4 m_color;            // defalut color
	private Vector4 m_lightDir;         // light direction
	
	public override void Init()
	{
		m_shadowMaterial = Resources.Load("Materials/PlanShadow") as Material;
		// Black at 30% alpha, shared by every shadow this manager attaches.
		m_color = new Vector4(0.0f,0.0f,0.0f,0.3f);
		// Default light direction used by the single-argument overload and by every fixed shadow.
		m_lightDir = new Vector4(0.5f,1.0f,-0.5f,0);
	}

	public void AttachChildShadow(Transform target) {
		AttachChildShadow(target,m_lightDir);
	}

	// Child Shadow: this shadow mapped simply with child's vertex
	// - use when the shape of character changes frequently..
	// - wasting a lot of vertex (CPU)

	// - It is automatically mapped with the vertex of child
	// - It is not too exact (but... it is good)
	// - It is not affected by object's transform (rotation/scale)
	// - Character must have to 'animation' component
	public void AttachChildShadow(Transform target ,Vector3 lightDir) 
	{
		// Lazy reload covers calls made before Init has run.
		if(null == m_shadowMaterial)
		{
			m_shadowMaterial = Resources.Load("Materials/PlanShadow") as Material;
		}
		// Adds a new component on every call, so attaching twice stacks two shadows on the same
		// object.
		CharacterShadow shadow =    target.gameObject.AddComponent<CharacterShadow>();
		shadow.SetChildShadow(m_shadowMaterial ,m_color ,lightDir);
	}

	// Fix Shadow: this shadow has fixed (x,z) coord.
	// - cheaper then Child shadow
	// - sometimes defaulted at center (0,0) 
	// -- - solve: change shadow.target (pivot mash)
	// - you can setup y-axis fixed test by using shadow.target
	public void AttachFixedShadow(Transform target ,float height) 
	{
		if(null == m_shadowMaterial)
		{
			m_shadowMaterial = Resources.Load("Materials/PlanShadow") as Material;
		}
		CharacterShadow shadow =  target.gameObject.AddComponent<CharacterShadow>();
		shadow.SetFixedShadow(m_shadowMaterial ,m_color ,m_lightDir ,height );
	}
}
