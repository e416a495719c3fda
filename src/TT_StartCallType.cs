/// <summary>
/// What a tutorial step does to the screen as it starts (table column TT_startCall).
/// </summary>
public enum TT_StartCallType
{
	empty = 0,
	DisableAllBtn,
	EnableSkill1Btn,
	EnableSkill2Btn,
	EnableAllSkillBtn,
	DisableFriendCallBtn,
	EnableFriendCallBtn,
	EnableAutoFightBtn,
	Enable2XBtn,
	DisableConcentratedFireButton,
	EnableConcentratedFireButton,
	DisableAutoBtn,
	EnableAutoBtn,
	ForceSetHalfAuto,
	ForceSetFullAuto,
	ForceSetNormalAttack,
	stopTime,
	resetDeck,
	closeAllWindow,
	gacha,
	friendAdd,
	ForceUnlockComboskill,
}
