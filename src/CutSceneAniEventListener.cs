using UnityEngine;

public class CutSceneAniEventListener : MonoBehaviour
{
	public void OnAniAppear_Start()
	{
	}

	public void OnAniAppear_Finish()
	{
	}

	public void fadeInOutAuto()
	{
	}


	/// <summary>
	/// 튜토리얼 컷씬연출 많아서 격하게 고쳤습닋요...
	/// </summary>
	private void lockPets(bool in_value)
	{
		DungeonGlobal.P_CTR.setStop(in_value);
		DungeonGlobal.P_CTR.Force_Set_No_More_Enemy(in_value);
		DungeonGlobal.P_CTR.setTARGET(null); // 대상 초기화
		DungeonGlobal.P_CTR.TargetMe_Null(); // PC -> AI 타겟 해제

		foreach (GameObject item in DungeonGlobal.Pets)
		{
			PETCTR pCTR = item.GetComponent<PETCTR>();
			pCTR.setStop(in_value);
			pCTR.Force_Set_No_More_Enemy(in_value);
			pCTR.setTARGET(null); // 대상 초기화
			pCTR.TargetMe_Null(); // PC -> AI 타겟 해제
		}
	}
}
