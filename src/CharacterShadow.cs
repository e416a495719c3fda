/*
 * Gives a character planar shadows. Under every skinned and plain mesh renderer in its hierarchy
 * it adds a child copy of that renderer, and all material slots of the copy use one shadow
 * material. SetChildShadow and SetFixedShadow differ only in plane height. The fixed form keeps
 * the given height, while the child form has Update move _PlaneHeight to the object's world y each
 * frame. Objects named EFF_Shadow01 are switched off instead of copied.
 */
using UnityEngine;

public class CharacterShadow : MonoBehaviour {

	private	Transform	m_transform;
	private	bool		m_isFixed;
	private	float		m_height;
	private	Material	m_material;
	
	public void SetChildShadow(Material mat, Vector4 color, Vector4 lightDir)
	{
		m_transform = transform;
		m_height = 0;
		m_isFixed = false;
	
		SetShadow(mat, color, lightDir);
	}
	
	public void SetFixedShadow(Material mat, Vector4 color, Vector4 lightDir, float height)
	{
		m_transform = transform;
		m_height = height;
		m_isFixed = true;
		
		SetShadow(mat, color, lightDir);
	}
	
	private void SetShadow(Material mat, Vector4 color, Vector4 lightDir)
    {
		m_material = mat;
		// _PlaneHeight, _Color and _LightDir are set on the passed material itself, so every
		// shadow copy made here shares these values.
		m_material.SetFloat("_PlaneHeight", m_height);
		m_material.SetVector("_Color", color);
        m_material.SetVector("_LightDir", lightDir);
        SetShadow(m_transform);
    }

 
    private void SetShadow(Transform tr)
    {
        //Skinned Mesh Renderer를 가진 오브젝트를 찾는다.
        SkinnedMeshRenderer[] skinnedMesh = tr.GetComponentsInChildren<SkinnedMeshRenderer>(true);
		MeshRenderer[] renderer			  = tr.GetComponentsInChildren<MeshRenderer>(true);
 
        for (int i = 0; i < skinnedMesh.Length; i++)
			AddShadowOnSkinnedMeshRenderer(skinnedMesh[i]);
		
		for (int i = 0; i < renderer.Length; i++)
			AddShadowOnMeshRenderer(renderer[i]);
    }
 
 
	private void AddShadowOnSkinnedMeshRenderer(SkinnedMeshRenderer smr)
    {
		//Temp : 아트 수정 전까지 이펙트는 넘긴다.
		if(null == smr) return;
		if(smr.gameObject.name.Equals("EFF_Shadow01"))
		{
			smr.gameObject.SetActive(false);
			return;
		}
		
        //찾아진 오브젝트의 자식으로 빈오브젝트를 생성하고
		GameObject go = new GameObject();	// _Shadow
		go.name = Util.CombineString(smr.gameObject.name, "_Shadow");
		go.layer = smr.gameObject.layer;
		
        go.transform.parent = smr.transform;		
		go.transform.localScale = Vector3.one;
		// The identity local transform makes the copy sit exactly on its source renderer.
		go.transform.localRotation = Quaternion.Euler(Vector3.zero);
		go.transform.localPosition = Vector3.zero;
				
		Renderer shadowRenderer = Util.CopyComponent<SkinnedMeshRenderer>(smr, go).renderer;
        go.SetActive(true);
		Material[] materials = shadowRenderer.materials;
		Material[] shadowMaterials = new Material[materials.Length];
		for (int i = 0; i < materials.Length; i++)
			shadowMaterials[i] = m_material;
		shadowRenderer.materials = shadowMaterials;
    }
	
	
	private void AddShadowOnMeshRenderer(MeshRenderer mr)
	{
		if(null == mr) return;
		if(mr.gameObject.name.Equals("EFF_Shadow01"))
		{
			mr.gameObject.SetActive(false);
			return;
		}
		
		GameObject go = new GameObject();	// _Shadow
		go.name = Util.CombineString(mr.gameObject.name, "_Shadow");
		go.layer = mr.gameObject.layer;
		
        go.transform.parent = mr.transform;		
		go.transform.localScale = Vector3.one;
		go.transform.localRotation = Quaternion.Euler(Vector3.zero);
		go.transform.localPosition = Vector3.zero;
				
		// A MeshRenderer draws nothing without a mesh, so the MeshFilter is copied onto the new
		// object first.
		Util.CopyComponent<MeshFilter>(mr.transform.GetComponent<MeshFilter>(), go);
		Renderer shadowRenderer = Util.CopyComponent<MeshRenderer>(mr, go).renderer;
        go.SetActive(true);
		Material[] materials = shadowRenderer.materials;
		Material[] shadowMaterials = new Material[materials.Length];
		for (int i = 0; i < materials.Length; i++)
			shadowMaterials[i] = m_material;
		shadowRenderer.materials = shadowMaterials;
	}
	
	
	private void Update()
    {
		// For example, with the character at world y 3.5, the shadow plane is set to 3.5, so the
		// plane tracks the object's height.
		if(!m_isFixed && null != m_material)	m_material.SetFloat("_PlaneHeight", m_transform.position.y);
	}
}
