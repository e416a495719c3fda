/*
 * Awake assigns renderQueueVal as the render queue of renderer materials on this object and its
 * direct children.
 */
using UnityEngine;

public class RenderQueue : MonoBehaviour {
	public int renderQueueVal=5000;
	void Awake(){
		SetRenderQueue(renderQueueVal);	
	}
	void SetRenderQueue(int val){
		if(null!=transform.renderer){
		transform.renderer.material.renderQueue=val;}
		foreach(Transform child in transform){
			if(null!=child.renderer){
			child.renderer.material.renderQueue=val;}
		}

	}
}
