using UnityEngine;

/// <summary>
/// A skill button the reservation queue and combo manager drive: the hero's and pets' skills, combo
/// slots and focus fire.
/// </summary>
public interface SkillBtnPlay
{
	SkillData getSKData();
	void endReserve();
	void startReserve(Vector3 in_targetPos, DF_callBack in_func);
	bool isReservePossible();
	bool isStatePossible();
	bool isUsePossible();
	string getIconName();
	UIAtlas getIconAtlas();
	CreatureBase getCRT();
	void startSkillAct();
	void enableComboskillable(bool b);
	void UpdateReserveState(int idx);
}
