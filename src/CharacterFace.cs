/*
 * Makes a face blink by swapping the main texture on the child "Face" skinned mesh. Init maps the
 * player's face textures to FACE_TYPE by array index. Init must run before the first Update,
 * because Update reaches the texture dictionary through SetFaceType. Each face type holds for a
 * set time. When that time runs out, Update switches eyes-open to eyes-closed and every other type
 * back to eyes-open.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterFace : MonoBehaviour {
	
	/// <summary>
	/// With these values one blink cycle lasts 2.1 seconds: eyes open for 2 s, then closed for 0.1
	/// s.
	/// </summary>
	private const float EYE_ON_TIME = 2f;
	private const float EYE_OFF_TIME = 0.1f;
	
	public enum FACE_TYPE
	{
		IDLE_EYE_ON,
		IDLE_EYE_OFF,
		SMILE,
		ANGRY,
		MAX,
	}

	private Transform m_transform;
	private Animation m_animation;
	private SkinnedMeshRenderer m_faceRenderer;
	
	private FACE_TYPE m_curFaceType;
	private float m_nextFaceTime;
	private Dictionary<FACE_TYPE, Texture> m_faceTextureList;
	
	
	public void Init()
	{
		m_transform = transform;
		m_animation = m_transform.GetComponent<Animation>();
		m_faceRenderer = m_transform.FindChild("Face").GetComponent<SkinnedMeshRenderer>();
		
		m_nextFaceTime = Time.realtimeSinceStartup;
		
		m_faceTextureList = new Dictionary<FACE_TYPE, Texture>();
		Texture[] textures = m_transform.GetComponent<Player>().GetFaceTextures();
		for(int i = 0; i < textures.Length; ++i)
		{
			m_faceTextureList.Add((FACE_TYPE)i, textures[i]);
		}
		
		SetFaceType(FACE_TYPE.IDLE_EYE_ON, EYE_ON_TIME);
	}

	private void Update()
	{
		if(Time.realtimeSinceStartup >= m_nextFaceTime)
		{
			FACE_TYPE nextType = FACE_TYPE.IDLE_EYE_ON;
			float nextTime = EYE_ON_TIME;
			if(m_curFaceType.Equals(FACE_TYPE.IDLE_EYE_ON))
			{
				nextType = FACE_TYPE.IDLE_EYE_OFF;
				nextTime = EYE_OFF_TIME;
			}
			else
			{
				nextType = FACE_TYPE.IDLE_EYE_ON;
				nextTime = EYE_ON_TIME;
			}
			
			SetFaceType(nextType, nextTime);
		}
	}
	
	public void SetFaceType(FACE_TYPE type, float duringTime)
	{
		if(m_curFaceType.Equals(type))	return;
		m_nextFaceTime = Time.realtimeSinceStartup + duringTime;
		
		// If the texture is missing, the timer still moves on but the current type and texture
		// stay unchanged, so Update tries again when the timer expires.
		if(m_faceTextureList.ContainsKey(type) && null != m_faceTextureList[type])
		{
			m_curFaceType = type;
			m_faceRenderer.material.mainTexture = m_faceTextureList[type];
		}
		else
		{
			GameUtils.GameDebug.Log("Can't finde face texture!! - " + type.ToString());
		}
	}
}
