/// <summary>
/// The action a tutorial step waits for the player to do (table column TT_ForceActType).
/// </summary>
public enum TT_ForceActType
{
	empty = 0,
	dungeon_findMon,
	dungeon_findMovePoint,
	dungeon_ForceExit,
	Lobby_findPet,
	Lobby_findTeamChar,
	Lobby_findTeamPet,
	Lobby_findUpgradeItem,
	Lobby_findUpgradePet,
	Lobby_findMyCharUpgradeBtn,
	Lobby_findEquipItem,
	Lobby_SelectEquipTab,
	lobby_findMakeItemTarget,
	lobby_findMakeItemsource1,
	lobby_findMakeItemsource2,
	lobby_findMakeItemsource3,
	mission_dungeonIdx,
	findMissionButton,
}
