/*
 * Loads creature, effect, map, atlas, table, lightmap, sound and texture assets through
 * AssetbundleManager and returns them typed, mostly releasing that name's bundle reference right
 * after loading. The model, effect and map loaders then walk the loaded hierarchy and set each
 * material they reach to whatever Shader.Find returns for that material's own shader name.
 * Creature downloads are started separately by downloadCreatureData, which hands a URL and
 * CreatureVersion to AssetbundleManager's caching coroutine.
 */
using System;
using UnityEngine;

public class CDNLoadManager
{
	private static WWW www;

	/// <summary>
	/// Cache version sent with every creature download; every creature file shares this one number.
	/// </summary>
	public static int CreatureVersion = 1;

	public CDNLoadManager()
	{
	}

	public static void downloadCreatureData(string fileName)
	{
		// The name gets ".asset" appended under the patch base, so fileName "dragon" becomes
		// "<PatchCreatureURL>/dragon.asset".
		string text = string.Format("{0}/{1}", ServerInfoManager.Instance.PatchCreatureURL, fileName + ".asset");
		// The coroutine runs on the NetworkConnect singleton because this plain class cannot start
		// one itself, so this call returns before the download finishes.
		Singleton<NetworkConnect>.Instance.StartCoroutine(AssetbundleManager.downloadCache(text, CDNLoadManager.CreatureVersion));
	}

	/// <summary>
	/// Rebinds shaders on a built creature: the main material of each direct child with a renderer
	/// and of that child's children, then the MeshRenderer and SkinnedMeshRenderer arrays of a
	/// CreatureBase on the root. The root's own renderer and anything deeper are reached only
	/// through those arrays, and grandchildren under a child without a renderer are skipped.
	/// </summary>
	public static void CreatureShaderCombine(GameObject obj)
	{
		for (int i = 0; i < obj.transform.childCount; i++)
		{
			if (obj.transform.GetChild(i).renderer != null)
			{
				obj.transform.GetChild(i).renderer.material.shader = Shader.Find(obj.transform.GetChild(i).renderer.material.shader.name);
				for (int j = 0; j < obj.transform.GetChild(i).transform.childCount; j++)
				{
					if (obj.transform.GetChild(i).transform.GetChild(j).renderer != null)
					{
						obj.transform.GetChild(i).transform.GetChild(j).renderer.material.shader = Shader.Find(obj.transform.GetChild(i).transform.GetChild(j).renderer.material.shader.name);
					}
				}
			}
		}
		// Null arrays are skipped, and null or destroyed entries fail Unity's bool check and are
		// passed over; only each renderer's main material is touched.
		DF_crtDo dFcrtDo = new DF_crtDo((CreatureBase in_crt) => {
			if (in_crt != null)
			{
				MeshRenderer[] meshRen = in_crt.get_MeshRen();
				if (meshRen != null)
				{
					MeshRenderer[] meshRendererArray = meshRen;
					for (int i = 0; i < meshRendererArray.Length; i++)
					{
						MeshRenderer meshRenderer = meshRendererArray[i];
						if (meshRenderer)
						{
							meshRenderer.material.shader = Shader.Find(meshRenderer.material.shader.name);
						}
					}
				}
				SkinnedMeshRenderer[] skinMeshRen = in_crt.get_skinMeshRen();
				if (skinMeshRen != null)
				{
					SkinnedMeshRenderer[] skinnedMeshRendererArray = skinMeshRen;
					for (int j = 0; j < skinnedMeshRendererArray.Length; j++)
					{
						SkinnedMeshRenderer skinnedMeshRenderer = skinnedMeshRendererArray[j];
						if (skinnedMeshRenderer)
						{
							skinnedMeshRenderer.material.shader = Shader.Find(skinnedMeshRenderer.material.shader.name);
						}
					}
				}
			}
		});
		CreatureBase component = null;
		if (obj.GetComponent<CreatureBase>() != null)
		{
			component = obj.GetComponent<CreatureBase>();
		}
		// With no CreatureBase on the root, only the child pass above runs.
		if (component != null)
		{
			dFcrtDo(component);
		}
	}

	/// <summary>
	/// Instantiates the model at the given pose and releases its bundle reference, then rebinds
	/// every material slot on children and grandchildren, followed by the main material of the
	/// CreatureBase renderer lists. LoadFromAssetBundle has to return an object, since its
	/// transform is read at once.
	/// </summary>
	public static GameObject CreateModel(string ModelName, Vector3 position, Quaternion rotation)
	{
		GameObject obj = AssetbundleManager.LoadFromAssetBundle(ModelName, position, rotation);
		AssetbundleManager.DestroyImmediateOfBundleRef(ModelName);
		for (int i = 0; i < obj.transform.childCount; i++)
		{
			if (obj.transform.GetChild(i).renderer != null)
			{
				for (int j = 0; j < obj.transform.GetChild(i).renderer.materials.Length; j++)
				{
					// Every material slot takes its own shader name, so in a renderer with
					// mixed shaders each slot keeps its own shader.
					obj.transform.GetChild(i).renderer.materials[j].shader = Shader.Find(obj.transform.GetChild(i).renderer.materials[j].shader.name);
				}
				// Grandchildren are visited only below a child that has its own renderer.
				for (int k = 0; k < obj.transform.GetChild(i).transform.childCount; k++)
				{
					if (obj.transform.GetChild(i).transform.GetChild(k).renderer != null)
					{
						for (int l = 0; l < obj.transform.GetChild(i).transform.GetChild(k).renderer.materials.Length; l++)
						{
							obj.transform.GetChild(i).transform.GetChild(k).renderer.materials[l].shader = Shader.Find(obj.transform.GetChild(i).transform.GetChild(k).renderer.materials[l].shader.name);
						}
					}
				}
			}
		}
		DF_crtDo dFcrtDo = new DF_crtDo((CreatureBase in_crt) => {
			if (in_crt != null)
			{
				MeshRenderer[] meshRen = in_crt.get_MeshRen();
				if (meshRen != null)
				{
					MeshRenderer[] meshRendererArray = meshRen;
					for (int i = 0; i < meshRendererArray.Length; i++)
					{
						MeshRenderer meshRenderer = meshRendererArray[i];
						if (meshRenderer)
						{
							meshRenderer.material.shader = Shader.Find(meshRenderer.material.shader.name);
						}
					}
				}
				SkinnedMeshRenderer[] skinMeshRen = in_crt.get_skinMeshRen();
				if (skinMeshRen != null)
				{
					SkinnedMeshRenderer[] skinnedMeshRendererArray = skinMeshRen;
					for (int j = 0; j < skinnedMeshRendererArray.Length; j++)
					{
						SkinnedMeshRenderer skinnedMeshRenderer = skinnedMeshRendererArray[j];
						if (skinnedMeshRenderer)
						{
							skinnedMeshRenderer.material.shader = Shader.Find(skinnedMeshRenderer.material.shader.name);
						}
					}
				}
			}
		});
		CreatureBase component = null;
		if (obj.GetComponent<CreatureBase>() != null)
		{
			component = obj.GetComponent<CreatureBase>();
		}
		if (component != null)
		{
			dFcrtDo(component);
		}
		return obj;
	}

	/// <summary>
	/// Loads an effect prefab and rebinds the main material on the root renderer, each child and
	/// each grandchild; a missing effect logs an error and returns null.
	/// </summary>
	public static GameObject CreateEffect(string EffName)
	{
		UnityEngine.Object obj = AssetbundleManager.LoadFromEffectBundle(EffName);
		AssetbundleManager.DestroyImmediateOfBundleRef(EffName);
		if (obj == null)
		{
			UnityEngine.Debug.LogError(string.Concat(EffName, " is not exist!!!"));
			return null;
		}
		GameObject gameObject = obj as GameObject;
		AssetbundleManager.DestroyImmediateOfBundleRef(EffName);
		// Both branches treat children alike, and the inner else parts still rebind grandchildren
		// under a child without a renderer, so renderers behind an empty holder object are reached
		// too.
		if (gameObject.renderer != null)
		{
			gameObject.renderer.material.shader = Shader.Find(gameObject.renderer.material.shader.name);
			for (int i = 0; i < gameObject.transform.childCount; i++)
			{
				if (gameObject.transform.GetChild(i).renderer != null)
				{
					gameObject.transform.GetChild(i).renderer.material.shader = Shader.Find(gameObject.transform.GetChild(i).renderer.material.shader.name);
					for (int j = 0; j < gameObject.transform.GetChild(i).transform.childCount; j++)
					{
						if (gameObject.transform.GetChild(i).transform.GetChild(j).renderer != null)
						{
							gameObject.transform.GetChild(i).transform.GetChild(j).renderer.material.shader = Shader.Find(gameObject.transform.GetChild(i).transform.GetChild(j).renderer.material.shader.name);
						}
					}
				}
				else
				{
					for (int k = 0; k < gameObject.transform.GetChild(i).transform.childCount; k++)
					{
						if (gameObject.transform.GetChild(i).transform.GetChild(k).renderer != null)
						{
							gameObject.transform.GetChild(i).transform.GetChild(k).renderer.material.shader = Shader.Find(gameObject.transform.GetChild(i).transform.GetChild(k).renderer.material.shader.name);
						}
					}
				}
			}
		}
		else
		{
			for (int l = 0; l < gameObject.transform.childCount; l++)
			{
				if (gameObject.transform.GetChild(l).renderer != null)
				{
					gameObject.transform.GetChild(l).renderer.material.shader = Shader.Find(gameObject.transform.GetChild(l).renderer.material.shader.name);
					for (int m = 0; m < gameObject.transform.GetChild(l).transform.childCount; m++)
					{
						if (gameObject.transform.GetChild(l).transform.GetChild(m).renderer != null)
						{
							gameObject.transform.GetChild(l).transform.GetChild(m).renderer.material.shader = Shader.Find(gameObject.transform.GetChild(l).transform.GetChild(m).renderer.material.shader.name);
						}
					}
				}
				else
				{
					for (int n = 0; n < gameObject.transform.GetChild(l).transform.childCount; n++)
					{
						if (gameObject.transform.GetChild(l).transform.GetChild(n).renderer != null)
						{
							gameObject.transform.GetChild(l).transform.GetChild(n).renderer.material.shader = Shader.Find(gameObject.transform.GetChild(l).transform.GetChild(n).renderer.material.shader.name);
						}
					}
				}
			}
		}
		return gameObject;
	}

	/// <summary>
	/// Only the renderers listed in the root's MapDataMeshRender are rebound, so the map prefab
	/// needs that component. With one listed renderer only its main material is set; with more,
	/// every slot of each is set, e.g. three renderers of two slots each give six Shader.Find
	/// calls.
	/// </summary>
	public static GameObject LoadFromMap(string mapName)
	{
		UnityEngine.Object obj = AssetbundleManager.LoadFromMapAssetBundle(mapName);
		GameObject gameObject = obj as GameObject;
		AssetbundleManager.DestroyImmediateOfBundleRef(mapName);
		MeshRenderer[] meshRen = gameObject.GetComponent<MapDataMeshRender>().MeshRen;
		for (int i = 0; i < meshRen.Length; i++)
		{
			if (meshRen.Length == 1)
			{
				meshRen[i].material.shader = Shader.Find(meshRen[i].material.shader.name);
			}
			else
			{
				for (int j = 0; j < meshRen[i].materials.Length; j++)
				{
					meshRen[i].materials[j].shader = Shader.Find(meshRen[i].materials[j].shader.name);
				}
			}
		}
		return gameObject;
	}

	/// <summary>
	/// Same map bundle load and release as LoadFromMap, with no shader pass.
	/// </summary>
	public static GameObject LoadFromMapPoint(string mapdataName)
	{
		UnityEngine.Object obj = AssetbundleManager.LoadFromMapAssetBundle(mapdataName);
		GameObject gameObject = obj as GameObject;
		AssetbundleManager.DestroyImmediateOfBundleRef(mapdataName);
		return gameObject;
	}

	/// <summary>
	/// Returns null with an error log when the object is absent or not a GameObject; unlike the
	/// other loaders it leaves the bundle reference in place.
	/// </summary>
	public static GameObject LoadFromAtlas(string atlasName)
	{
		UnityEngine.Object obj = AssetbundleManager.LoadObjectFromAssetBundle(atlasName);
		GameObject gameObject = obj as GameObject;
		if (gameObject == null)
		{
			UnityEngine.Debug.LogError(string.Concat("Not Found Atlas : ", atlasName));
			return null;
		}
		return gameObject;
	}

	/// <summary>
	/// The as-cast gives null for a missing asset or one of another type, and the bundle reference
	/// is released either way; the lightmap, sound and texture loaders below follow the same
	/// pattern.
	/// </summary>
	public static TextAsset LoadTableData(string fileName)
	{
		UnityEngine.Object obj = AssetbundleManager.LoadObjectFromAssetBundle(fileName);
		TextAsset textAsset = obj as TextAsset;
		AssetbundleManager.DestroyImmediateOfBundleRef(fileName);
		return textAsset;
	}

	public static Texture2D LoadLightMapData(string lightmapName, int i)
	{
		// Name is base, underscore, Define.PATH.LIGHT_MAP_COLOR, then the index: "Stage1" with
		// index 0 gives "Stage1_" + LIGHT_MAP_COLOR + "0".
		string text = string.Format("{0}_{1}{2}", lightmapName, Define.PATH.LIGHT_MAP_COLOR, i);
		UnityEngine.Object obj = AssetbundleManager.LoadObjectFromAssetBundle(text);
		Texture2D texture2D = obj as Texture2D;
		AssetbundleManager.DestroyImmediateOfBundleRef(text);
		return texture2D;
	}

	public static AudioClip LoadSoundData(string soundName)
	{
		UnityEngine.Object obj = AssetbundleManager.LoadObjectFromAssetBundle(soundName);
		AudioClip audioClip = obj as AudioClip;
		AssetbundleManager.DestroyImmediateOfBundleRef(soundName);
		return audioClip;
	}

	public static Texture LoadTexture(string texturename)
	{
		UnityEngine.Object obj = AssetbundleManager.LoadObjectFromAssetBundle(texturename);
		Texture texture = obj as Texture;
		AssetbundleManager.DestroyImmediateOfBundleRef(texturename);
		return texture;
	}
}
