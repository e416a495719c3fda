/*
 * Loading-screen behaviour. Start resets the time scale and runs load, which picks a loading image
 * and tip, stops sound, then loads the scene chosen by the static Loading_Number. In CDN mode the
 * scene comes from an asset bundle downloaded from PatchMapURL; otherwise it is loaded from the
 * built-in scenes. LateUpdate mirrors AssetbundleManager.f_value on the progress bar, and
 * OnDestroy unloads the bundle and unused assets. Callers set Loading_Number before this scene
 * loads, because load reads it once.
 */
using UnityEngine;
using System;
using System.Collections;

using GameUtils;
using SimpleJSON;
using SmartLocalization;

public class EnterLoadPage : MonoBehaviour {
	public static Define.Loading_Scene Loading_Number;
	public static Define.DungeonType Enter_DungeonType;

	private AsyncOperation async;

	/// <summary>
	/// Common tips are numbered 1 to 15 in their text keys.
	/// </summary>
	private const int MAX_COMMONTIP_COUNT = 15;
	public UITexture Image;
	public UILabel Image_Tip;
	/// <summary>
	/// Chosen in load and read by SetLoadingTip. 0 means a random common tip; 1 to 7 mean the tip
	/// matching the image.
	/// </summary>
	public static int ImageIndex;

    public static Texture texture;

	public UISlider Scene_Bar;

    public static string _Language = string.Empty;
    public static string Language
    {
        set
        {
            _Language = value;
        }
        get
        {
            return _Language;
        }
    }

	void Start () {
		// WaitForSeconds in load and LoadLevelScene uses scaled time, so resetting the scale keeps
		// those waits from stalling if an earlier scene left it at 0.
		Time.timeScale = 1.0f;
		StartCoroutine (load ());
	}

	void LateUpdate () {
		if (Scene_Bar != null) {
			Scene_Bar.value = AssetbundleManager.f_value;		
		}
	}

	IEnumerator load() {
		NewTutorialManger.isShowingTutorial = false;

		float commonTipRate = 50f;
		// There is a 50% chance of image 0. Otherwise Range(1, 8) with an int maximum picks 1 to
		// 7.
		if (Util.GetRandomResult (commonTipRate)) {
			ImageIndex = 0;
		} else {
			ImageIndex = UnityEngine.Random.Range(1, 8);
		}        
       
        if(DunCallSample._VerCDN)
        {
            // Image names run from Loading0 to Loading7 on both the CDN and the Resources paths.
            string texturename = String.Format("Loading{0}", ImageIndex);
            texture = CDNLoadManager.LoadTexture(texturename);
            Image.mainTexture = texture;
            SetLoadingTip(ImageIndex, Image_Tip);
        }
        else
        {
            texture = Resources.Load("Texture/Loading" + ImageIndex) as Texture;
            Image.mainTexture = texture;
            SetLoadingTip(ImageIndex, Image_Tip);
        }
		SoundManager.Instance.forceStop ();

		// A short yield so the loading image can draw before scene loading starts.
		yield return new WaitForSeconds (0.01f);

		// A Loading_Number that matches no case loads nothing, and the coroutine simply ends.
		switch (Loading_Number) {
		case Define.Loading_Scene.Loading_CharacterCreate_Scene :
            if (DunCallSample._VerCDN)
            {
                string url = string.Format("{0}/{1}", ServerInfoManager.Instance.PatchMapURL, "newcreatecharacter.asset");
                yield return StartCoroutine(AssetbundleManager.downloadAssetBundle(url, "NewCreateCharacter"));
            }
            else
            {
                // Unlike the other cases, this one starts the load without waiting on it and
                // without the 1.5 second delay in LoadLevelScene.
                Application.LoadLevelAsync("NewCreateCharacter");
            }
            break;
		case Define.Loading_Scene.Loading_POPOVillage_Scene :
            // the player's items, pets, decks and jobs, which the village's windows show
            Singleton<WorldData>.Instance.LoadPlayerData();
            if (DunCallSample._VerCDN)
            {
                string url = string.Format("{0}/{1}", ServerInfoManager.Instance.PatchMapURL, "popovillage.asset");
                yield return StartCoroutine(AssetbundleManager.downloadAssetBundle(url, "POPOVillage"));
            }
            else
            {
                yield return StartCoroutine(LoadLevelScene("POPOVillage"));

            }
            break;
		case Define.Loading_Scene.Loading_Dungeon_Scene :              
            if (DunCallSample._VerCDN)
            {
                string url = string.Format("{0}/{1}", ServerInfoManager.Instance.PatchMapURL, "dungeon.asset");
                yield return StartCoroutine(AssetbundleManager.downloadAssetBundle(url, "Dungeon"));
            }
            else
            {
                yield return StartCoroutine(LoadLevelScene("Dungeon"));

            }
            break;
		case Define.Loading_Scene.Loading_Colosseum_Scene :
            if (DunCallSample._VerCDN)
            {
                string url = string.Format("{0}/{1}", ServerInfoManager.Instance.PatchMapURL, "colosseum.asset");
                yield return StartCoroutine(AssetbundleManager.downloadAssetBundle(url, "Colosseum"));
            }
            else
            {
                yield return StartCoroutine(LoadLevelScene("Colosseum"));

            }
            break;
		}
	}
	void OnDestroy() {
        if (DunCallSample._VerCDN)
        {
            // The bundle is released only in CDN mode, the only mode that downloads one. Unused
            // assets and memory are reclaimed in both modes.
            AssetbundleManager.UnloadBundle();
        }
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
	}

	IEnumerator LoadLevelScene(string SceneName){
		// A fixed delay keeps the loading image on screen for at least 1.5 seconds.
		yield return new WaitForSeconds(1.5f);

		async = Application.LoadLevelAsync(SceneName);

		// A null operation is logged, and the coroutine ends without loading anything.
		if( async == null ) {
			GameDebug.Log("LoadLevelScene: Scene not found -" + SceneName);
			yield break;
		}

		// Progress is checked once, not in a loop. The yield on async below waits until the load
		// finishes.
		if(!async.isDone){
			GameDebug.Log("LoadLevelAsync progress = " + async.progress);
			yield return new WaitForSeconds(0.1f);
		}

		GameDebug.Log("LoadLevelScene:" + async.isDone + "," + SceneName);


		yield return async;
	}

    private void SetLoadingTip(int LoadingIndex, UILabel label)
    {
        if (label == null)
        {
            GameDebug.Log("label is null");
            return;
        }

        switch (LoadingIndex)
        {
            case 0:
                // Range(1, 16) gives 1 to 15. Single digits are zero-padded, so 7 becomes
                // "Txt_LoadingCommon07" and 12 becomes "Txt_LoadingCommon12".
                int randomCommonTip = UnityEngine.Random.Range(1, MAX_COMMONTIP_COUNT + 1);
                string commonTipNumber = (randomCommonTip < 10 ? Util.CombineString("0", randomCommonTip.ToString()) : randomCommonTip.ToString());
                string commonTipKey = "Txt_LoadingCommon" + commonTipNumber;
                label.text = LanguageManager.Instance.GetTextValue(commonTipKey);
                break;
            case 1:
                label.text = LanguageManager.Instance.GetTextValue("Txt_Loading01");
                break;
            case 2:
                label.text = LanguageManager.Instance.GetTextValue("Txt_Loading02");
                break;
            case 3:
                label.text = LanguageManager.Instance.GetTextValue("Txt_Loading03");
                break;
            case 4:
                label.text = LanguageManager.Instance.GetTextValue("Txt_Loading04");
                break;
            case 5:
                label.text = LanguageManager.Instance.GetTextValue("Txt_Loading05");
                break;
            case 6:
                label.text = LanguageManager.Instance.GetTextValue("Txt_Loading06");
                break;
            case 7:
                label.text = LanguageManager.Instance.GetTextValue("Txt_Loading07");
                break;
            // load only produces indices 0 to 7, so this branch clears the label only for other
            // callers' values.
            default:
                label.text = string.Empty;
                break;
        }
    }
}
