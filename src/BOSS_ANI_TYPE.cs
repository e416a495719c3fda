/// <summary>
/// Which part of the boss entrance starts: the camera move or the monster's own ready motion.
/// </summary>
public enum BOSS_ANI_TYPE
{
	CAM_READY,
	MON_READY,
}
