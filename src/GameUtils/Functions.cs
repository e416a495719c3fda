using UnityEngine;

namespace GameUtils
{
	/// <summary>
	/// Shared helpers the option screen and the skill screens call.
	/// </summary>
	public static class Functions
	{
		/// <summary>
		/// The skill stone item that levels up a skill of the given capacity kind (Define.Cre_Capa);
		/// 0 when the kind has no stone.
		/// </summary>
		public static int GetSkillStoneIndex(int capa)
		{
			switch ((Define.Cre_Capa)capa)
			{
			case Define.Cre_Capa.OFF: return Define.Define.OffSkillStone;
			case Define.Cre_Capa.DEF: return Define.Define.DefSkillStone;
			case Define.Cre_Capa.TIG: return Define.Define.TigSkillStone;
			case Define.Cre_Capa.REC: return Define.Define.RecSkillStone;
			case Define.Cre_Capa.WEA: return Define.Define.WeaSkillStone;
			}
			return 0;
		}

		/// <summary>
		/// Applies Global.IS_QUALITY_LOW to every creature in the scene.
		/// </summary>
		public static void changeCreatureShader()
		{
			foreach (CreatureBase crt in Object.FindObjectsOfType(typeof(CreatureBase)))
			{
				crt.changeShader();
			}
		}

		/// <summary>
		/// Applies Global.IS_EFFECT_ON to the buff effects of every creature in the scene.
		/// </summary>
		public static void changeBuffEnable()
		{
			foreach (CreatureBase crt in Object.FindObjectsOfType(typeof(CreatureBase)))
			{
				crt.changeBuffEnable();
			}
		}
	}
}
