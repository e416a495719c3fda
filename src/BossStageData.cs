/// <summary>
/// One row of the boss regen table: the boss stage, its camera prefab and its boss with level.
/// </summary>
public class BossStageData
{
	public int BRT_Index;
	public string BRT_PrefabName;
	public int BRT_BOSS1;
	public int BRT_LV_BOSS1;
}
