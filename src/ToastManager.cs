using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lobby toasts: news from anywhere in the game (a pet at its top level in a dungeon, a combo
/// skill found) waits in a static queue until the lobby shows it, one toast at a time.
/// </summary>
public class ToastManager : MonoBehaviour
{
	public static readonly float SHOW_TIME = 2f;

	private static readonly Queue<KeyValuePair<TOAST_TYPE, int>> waiting = new Queue<KeyValuePair<TOAST_TYPE, int>>();

	public GameObject toast;
	public UILabel lbText;

	/// <summary>
	/// Queues one toast per index: pet table indexes for PET_MAX_LEVEL, skill ids for
	/// COMBO_SKILL_UNLOCK. Null queues nothing.
	/// </summary>
	public static void SetData(TOAST_TYPE type, int[] indexes)
	{
		if (indexes == null)
			return;
		foreach (int index in indexes)
			waiting.Enqueue(new KeyValuePair<TOAST_TYPE, int>(type, index));
	}

	/// <summary>
	/// Shows the waiting toasts in order, each for SHOW_TIME seconds, and ends when none is left.
	/// </summary>
	public IEnumerator CheckShow()
	{
		while (waiting.Count > 0)
		{
			KeyValuePair<TOAST_TYPE, int> next = waiting.Dequeue();
			string name = GetName(next.Key, next.Value);
			if (name == null)
				continue;

			lbText.text = name;
			toast.SetActive(true);
			yield return new WaitForSeconds(SHOW_TIME);
			toast.SetActive(false);
		}
	}

	private static string GetName(TOAST_TYPE type, int index)
	{
		switch (type)
		{
			case TOAST_TYPE.PET_MAX_LEVEL:
				PetData pet = Singleton<XMLSingleton>.Instance.FindPetList(index);
				return pet != null ? pet.Cre_Name : null;
			case TOAST_TYPE.COMBO_SKILL_UNLOCK:
				SkillData skill = Singleton<XMLSingleton>.Instance.FindSkillList(index);
				return skill != null ? skill.name : null;
		}
		return null;
	}
}
