/*
 * On Start, looks up the renderer's shader again by its own name and reassigns it; without a
 * renderer it only logs.
 */
using UnityEngine;
using GameUtils;

public class RebuildShader : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if (gameObject.renderer != null)
        {
            gameObject.renderer.material.shader = Shader.Find(gameObject.renderer.material.shader.name);
        }
        else
        {
            GameDebug.Log(string.Format("Not shader : {0}", name));
        }
	}
}
