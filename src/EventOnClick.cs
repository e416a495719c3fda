/*
 * Dungeon entry handlers. DungeonEnter stops the background music and, for a nonzero
 * Global.DungeonIndex whose map kind is DUNGEON, waits on SpendEnergy. AcceptEnterDungeon records
 * the dungeon and village level and then loads the loading scene. Several other methods only log
 * an error and end.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using SmartLocalization;
	
public class EventOnClick : MonoBehaviour {
	string Ability1;
	string Ability1Value;
	string Ability2;
	string Ability2Value;
	
	/// <summary>
	/// Static counter shared by all instances; View_ActionMsg increments it each time it shows
	/// code.142.
	/// </summary>
	public static int ActionCount = 0;
	
	void Start() {
	}
	
	IEnumerator DungeonEnter() {
		Singleton<SoundManager>.Instance.StopBGM();
		
		// The zero check comes first, so FindWorldMapData is never called for index 0.
		if( Global.DungeonIndex != 0 && Singleton<XMLSingleton>.Instance.FindWorldMapData(Global.DungeonIndex).MLT_Kind == (int)Define.MAP_KIND.DUNGEON) {
			GameUtils.GameDebug.Log(Global.DungeonIndex);
			yield return StartCoroutine(SpendEnergy(Global.DungeonIndex));
		}
	}
	
	void DungeonQuest(){
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}

	IEnumerator DungeonReward(){
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
		yield break;
	}
	
	IEnumerator RewardListSetting(GameObject reward){
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
		yield break;
	}
	
	IEnumerator SpendEnergy(int DungeonIndex) {
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
		yield break;
	}
	
	IEnumerator TravelFriendData(){
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
		yield break;
	}
	
	void AcceptEnterDungeon() {
		Singleton<WorldData>.Instance.m_playerData.NowDunIndex = Global.DungeonIndex;
		// The current village level is saved as LastVillageLevel before the scene changes.
		Singleton<WorldData>.Instance.m_playerData.LastVillageLevel = Singleton<WorldData>.Instance.m_playerData.VillageLevel;
		EnterLoadPage.Loading_Number = Define.Loading_Scene.Loading_Dungeon_Scene;
		// When _VerCDN is set, the loading scene comes from the loading.asset bundle under
		// PatchMapURL; otherwise the built-in scene named Loading is loaded asynchronously.
		if(DunCallSample._VerCDN){
			string bundleName = string.Format("{0}/{1}",ServerInfoManager.Instance.PatchMapURL,"loading.asset");
			StartCoroutine(AssetbundleManager.downloadAssetBundle(bundleName, "Loading"));
		}
		else{
			Application.LoadLevelAsync("Loading");
		}
	}

	void View_ActionMsg() {
		MsgBox.show(LanguageManager.Instance.GetTextValue("code.142"),"null");
		ActionCount++;
	}
}
