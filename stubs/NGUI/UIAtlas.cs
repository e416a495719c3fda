// Stand-in for NGUI's UIAtlas: the sprite sheet that UISprites name; keeps its material.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
}
