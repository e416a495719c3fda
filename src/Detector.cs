/*
 * Starts four anti-cheat detectors from the CodeStage library when the singleton's Start runs.
 * When any of them fires, the matching public flag is set and control passes to CreateDetectBox,
 * which passes a zero time scale and shows a localized warning dialog whose completion quits the
 * application.
 */
using UnityEngine;
using CodeStage.AntiCheat.Detectors;

public class Detector : Singleton<Detector> {
	[HideInInspector]public bool injectionDetected = false;
	[HideInInspector]public bool speedHackDetected = false;
	[HideInInspector]public bool obscuredTypeCheatDetected = false;
	[HideInInspector]public bool wallHackCheatDetected = false;

	void Start(){
		// Keeps this object alive across scene loads so the detectors keep their callbacks after a
		// scene change.
		DontDestroyOnLoad (this);
		SpeedHackDetector.StartDetection(OnSpeedHackDetected);
		InjectionDetector.StartDetection(OnInjectionDetected);

		ObscuredCheatingDetector.StartDetection(OnObscuredTypeCheatingDetected);
		ObscuredCheatingDetector.Instance.autoDispose=true;
		ObscuredCheatingDetector.Instance.keepAlive=true;

		WallHackDetector.StartDetection(OnWallHackDetected);
	}
	void Update(){
	}
	public void OnSpeedHackDetected()
	{
		speedHackDetected = true;
		CreateDetectBox ("code.speedHackDetected");
	}
	void OnInjectionDetected() {
		injectionDetected = true;
		CreateDetectBox ("code.injectionDetected");
	}
	void OnObscuredTypeCheatingDetected() {
		obscuredTypeCheatDetected = true;
		CreateDetectBox ("code.obscuredTypeCheatDetected");
	}
	void OnWallHackDetected()
	{
		wallHackCheatDetected = true;
		CreateDetectBox ("code.WallhackCheatDetected");
	}
	void CreateDetectBox(string msgKey){
		// Time is frozen before the dialog appears, so gameplay stays halted until the player
		// closes it and the app quits.
		DunBuTime.setTimeScale (0f, true);
		string message = SmartLocalization.LanguageManager.Instance.GetTextValue (msgKey);
		AndroidMessage androidMsg = AndroidMessage.Create(SmartLocalization.LanguageManager.Instance.GetTextValue ("code.Warrning"),message);
		// Quit runs only from the dialog's completion handler. Until then the detection flag stays
		// set and the game stays paused.
		androidMsg.OnComplete += delegate {
			Application.Quit();
		};
		Debug.LogError(msgKey);
	}
}
