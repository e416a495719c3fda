/*
 * Keeps an atlas object alive across scene loads. On Start, it assigns the atlas a sprite material
 * held by Login.instance, chosen by the object's name.
 */
using UnityEngine;
using System.Collections.Generic;

public class NotDestroyGameobject : MonoBehaviour {

	void Start () {
		DontDestroyOnLoad(gameObject);
		setMaterial();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	static Dictionary<string, int> aak;

	void setMaterial()
	{
		// Names outside these five leave the material as it was, and a matching name needs
		// Login.instance to exist when Start runs.
		switch(gameObject.name)
		{
		case "at_Item_WEAPON" :
			gameObject.GetComponent<UIAtlas>().spriteMaterial = Login.instance.weapon_mat;
			break;

		case "at_Item_DRESS" :
			gameObject.GetComponent<UIAtlas>().spriteMaterial = Login.instance.dress_mat;
			break;

		case "at_Item_ABILITY" :
			gameObject.GetComponent<UIAtlas>().spriteMaterial = Login.instance.ability_mat;
			break;

		case "at_Item_ETC" :
			gameObject.GetComponent<UIAtlas>().spriteMaterial = Login.instance.etc_mat;
			break;

		case "At_Pet" :
			gameObject.GetComponent<UIAtlas>().spriteMaterial = Login.instance.creature_mat;
			break;
		}
	}

}
