/// <summary>
/// Sounds SoundManager plays; dicSoundName gives each its clip name.
/// </summary>
public enum SOUND_DEFINE
{
	Button,
	Login,
	Village,
	Dungeon,
	DayDungeonBGM,
	BossDungeonBGM,
	ArenaBGM,
	AllianceBattle,
	Dungeon_end,
	Dungeon_Lose,
	Arena_Win,
	Arena_Lose,
	Card,
	item_upgrade,
	Pet_upgrade_ing,
	Pet_upgrade_success,
	Pet_upgrade_fail,
	Pet_evolution_ing,
	Pet_evolution_success,
	Pet_Trencend,
}
